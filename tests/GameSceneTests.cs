using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene 1, the game: jobs 7 to 14 of shared/JOBS.md.</summary>
public class GameSceneTests : GameTest
{
    [Fact]
    public void PlayerMovesOnTheAxisAndFiresByLevelThenReloads()
    {
        Load(1);
        Input.SetAxis("Horizontal", 1);
        Engine.Frame();
        Assert.Equal(2, All<Bullet>().Length);
        Run(0.3f);
        Assert.Equal(2, All<Bullet>().Length);
        Run(0.2f);
        Assert.Equal(4, All<Bullet>().Length);
        Assert.InRange(Player.transform.position.x, 2.8f, 3.2f);
        HashSet<Bullet> fired = new HashSet<Bullet>();
        for (int frame = 0; frame < 150; frame++) { Engine.Frame(); fired.UnionWith(All<Bullet>()); }
        Assert.Contains(fired, bullet => bullet.IsCritical);
        Assert.Contains(fired, bullet => !bullet.IsCritical);
    }

    [Fact]
    public void BulletsFlyLeaveFireAndExplodeOnTargetsAndEnemyBulletsStopAtTheShield()
    {
        Load(1);
        Run(0.1f);
        Bullet up = All<Bullet>()[0];
        Assert.Equal(10f, up.GetComponent<Rigidbody2D>().velocity.y, 3);
        Assert.Equal(new Quaternion(), up.transform.localRotation);
        Assert.Equal(2, Count("FireParticle"));
        Bullet down = Await<Bullet>(bullet => bullet.Direction == -1);
        Run(0.1f);
        Assert.True(down.GetComponent<Rigidbody2D>().velocity.y < 0);
        Assert.Equal(Quaternion.Euler(new Vector3(0, 0, 180)), down.transform.localRotation);

        MovePlayerAside();
        Touch(Await<Bullet>(bullet => bullet.Direction == 1).gameObject, All<Enemy>()[0].gameObject);
        Assert.Equal(1, Count("SmallExplosion"));
        Find("Shield").SetActive(true);
        down = Await<Bullet>(bullet => bullet.Direction == -1);
        down.transform.position = Player.transform.position + new Vector3(0, 0.9f, 0);
        Run(0.5f);
        Assert.Equal(2, Count("SmallExplosion"));
        Assert.Equal(5, Player.Health);
    }

    [Fact]
    public void EnemiesMoveShootTakeHitsBlinkExplodeAndScore()
    {
        Load(1);
        MovePlayerAside();
        Enemy enemy = Await<Enemy>(each => true);
        float y = enemy.transform.position.y;
        Await<Bullet>(bullet => bullet.Direction == -1);
        Run(0.1f);
        Assert.True(enemy.transform.position.y < y);
        enemy.Health = 2;
        Touch(Await<Bullet>(bullet => bullet.Direction == 1 && !bullet.IsCritical).gameObject, enemy.gameObject);
        Assert.Equal(1, enemy.Health);
        Assert.Equal((Color)new Color32(255, 129, 129, 255), enemy.GetComponent<SpriteRenderer>().color);
        Touch(Await<Bullet>(bullet => bullet.Direction == 1 && !bullet.IsCritical).gameObject, enemy.gameObject);
        Engine.Frame();
        Assert.DoesNotContain(enemy, All<Enemy>());
        Assert.Equal(1, Count("Explosion"));
        Assert.Equal(new[] { 10, 10, 20 }, Points);

        Touch(Await<Enemy>(each => each != enemy).gameObject, Player.gameObject);
        Engine.Frame();
        Assert.Equal(new[] { 10, 10, 20, 20 }, Points);
        Assert.Equal(4, Player.Health);
        Enemy leaving = Await<Enemy>(each => true);
        leaving.transform.position = new Vector3(0, -8.1f, 0);
        Run(0.1f);
        Assert.DoesNotContain(leaving, All<Enemy>());

        Enemy boss = Await<Enemy>(each => each.gameObject.tag == "Boss");
        boss.Health = 1;
        Touch(Await<Bullet>(bullet => bullet.Direction == 1).gameObject, boss.gameObject);
        Engine.Frame();
        Assert.Equal(new[] { 10, 100 }, Points.Skip(4));
    }
}
