/*
 * Checks the rules the scene tests depend on by setting CritChance, Health and Level directly
 * after Load(1). The tests cover crit damage and the exact health at which blinking starts, the
 * boss surviving contact and the kill-all buff, and the gun at levels that fire nothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void CritBulletTakesTwoOrThreeHealthAndBlinkingStartsOnlyAtExactlyOne()
    {
        Load(1);
        MovePlayerAside();
        // With CritChance 1 every shot is critical, and eight hits on an enemy with 40 health lose
        // only 2 or 3 each.
        PlayerGun.CritChance = 1;
        Enemy enemy = Await<Enemy>(each => true);
        enemy.Health = 40;
        HashSet<int> losses = new HashSet<int>();
        for (int hit = 0; hit < 8; hit++)
        {
            int health = enemy.Health;
            Touch(Await<Bullet>(bullet => bullet.IsCritical).gameObject, enemy.gameObject);
            losses.Add(health - enemy.Health);
        }
        Assert.Equal(new[] { 2, 3 }, losses.OrderBy(loss => loss));
        // From 2, a crit leaves 0 or -1 and never 1, so the sprite stays white.
        enemy.Health = 2;
        Touch(Await<Bullet>(bullet => bullet.IsCritical).gameObject, enemy.gameObject);
        Assert.Equal(new Color(1, 1, 1, 1), enemy.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void BossSurvivesBodyContactAndTheKillAllBuff()
    {
        Load(1);
        MovePlayerAside();
        Enemy boss = Await<Enemy>(each => each.gameObject.tag == "Boss");
        // The boss survives both the kill-all buff and body contact; the player still loses one
        // health and no 100 is awarded.
        Touch(Await<Buff>(buff => buff.gameObject.tag == "KillAllBuff").gameObject, Player.gameObject);
        Touch(boss.gameObject, Player.gameObject);
        Run(0.1f);
        Assert.Equal(4, Player.Health);
        Assert.Contains(boss, All<Enemy>());
        Assert.DoesNotContain(100, Points);
    }

    [Fact]
    public void GunOfLevelZeroOrFourFiresNothingYetReloads()
    {
        Load(1);
        // Levels 0 and 4 fire nothing and leave IsReloaded false, level 1 fires one bullet, and
        // level 3 then brings the count to four.
        PlayerGun.Level = 0;
        Engine.Frame();
        Assert.False(PlayerGun.IsReloaded);
        PlayerGun.Level = 4;
        Run(0.5f);
        Assert.False(PlayerGun.IsReloaded);
        Assert.Empty(All<Bullet>());
        PlayerGun.Level = 1;
        Run(0.4f);
        Assert.Single(All<Bullet>());
        PlayerGun.Level = 3;
        Run(0.4f);
        Assert.Equal(4, All<Bullet>().Length);
    }
}
