/*
 * Drives scene 1 through the shared GameTest helpers and checks the game only from outside. Each
 * test starts with Load(1), which resets the engine, seeds Random with 3 and clears prefs, so
 * random outcomes repeat from run to run as long as the same frames are stepped. Time moves only
 * through Engine.Frame, Run, Await and Touch, and the last two also step frames, so the number of
 * frames taken before an assertion matters. Points fills from Enemy.OnIncreaseScore and is
 * compared as a whole list.
 */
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
        // The axis is set before the first frame, and that single frame fires two bullets, so the
        // gun is already reloaded when the scene loads.
        Load(1);
        Input.SetAxis("Horizontal", 1);
        Engine.Frame();
        Assert.Equal(2, All<Bullet>().Length);
        // Nothing new fires by 0.3 s, yet a second pair appears by 0.5 s, which places the reload
        // between those two times; the first pair must still exist for the count to reach 4.
        Run(0.3f);
        Assert.Equal(2, All<Bullet>().Length);
        Run(0.2f);
        Assert.Equal(4, All<Bullet>().Length);
        // About half a second of input must leave the player between 2.8 and 3.2, so changing the
        // move speed or the start position breaks this check.
        Assert.InRange(Player.transform.position.x, 2.8f, 3.2f);
        HashSet<Bullet> fired = new HashSet<Bullet>();
        // Every bullet seen over 150 frames is collected; with the fixed seed, both a critical and
        // a normal shot must occur.
        for (int frame = 0; frame < 150; frame++) { Engine.Frame(); fired.UnionWith(All<Bullet>()); }
        Assert.Contains(fired, bullet => bullet.IsCritical);
        Assert.Contains(fired, bullet => !bullet.IsCritical);
    }

    [Fact]
    public void BulletsFlyLeaveFireAndExplodeOnTargetsAndEnemyBulletsStopAtTheShield()
    {
        Load(1);
        // Index 0 is one of the player's first pair, which flies straight up at 10 units per
        // second with no rotation and leaves one FireParticle, matched by exact object name.
        Run(0.1f);
        Bullet up = All<Bullet>()[0];
        Assert.Equal(10f, up.GetComponent<Rigidbody2D>().velocity.y, 3);
        Assert.Equal(new Quaternion(), up.transform.localRotation);
        Assert.Equal(2, Count("FireParticle"));
        // Direction -1 marks a downward bullet, and its sprite is turned 180 degrees about z.
        Bullet down = Await<Bullet>(bullet => bullet.Direction == -1);
        Run(0.1f);
        Assert.True(down.GetComponent<Rigidbody2D>().velocity.y < 0);
        Assert.Equal(Quaternion.Euler(new Vector3(0, 0, 180)), down.transform.localRotation);

        // Touch puts a player bullet on the first enemy and steps one frame, and that hit must
        // give one SmallExplosion.
        MovePlayerAside();
        Touch(Await<Bullet>(bullet => bullet.Direction == 1).gameObject, All<Enemy>()[0].gameObject);
        Assert.Equal(1, Count("SmallExplosion"));
        // The Shield is switched on by hand, and an enemy bullet is placed 0.9 above the player;
        // it must explode on the shield while Health stays at 5.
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
        // A predicate that is always true returns the first enemy present; its y is stored so the
        // later check shows downward movement.
        Enemy enemy = Await<Enemy>(each => true);
        float y = enemy.transform.position.y;
        Await<Bullet>(bullet => bullet.Direction == -1);
        Run(0.1f);
        Assert.True(enemy.transform.position.y < y);
        // With Health 2, one normal hit leaves exactly 1, and at that value the enemy takes the
        // asserted tint; only non-critical bullets are used because crits take 2 or 3.
        enemy.Health = 2;
        Touch(Await<Bullet>(bullet => bullet.Direction == 1 && !bullet.IsCritical).gameObject, enemy.gameObject);
        Assert.Equal(1, enemy.Health);
        Assert.Equal((Color)new Color32(255, 129, 129, 255), enemy.GetComponent<SpriteRenderer>().color);
        Touch(Await<Bullet>(bullet => bullet.Direction == 1 && !bullet.IsCritical).gameObject, enemy.gameObject);
        // The extra frame lets the dead enemy be removed before All is queried.
        Engine.Frame();
        Assert.DoesNotContain(enemy, All<Enemy>());
        Assert.Equal(1, Count("Explosion"));
        // Each hit awards 10 and a normal enemy's death awards 20, so two hits and a kill give 10,
        // 10, 20.
        Assert.Equal(new[] { 10, 10, 20 }, Points);

        // Body contact with the player awards 20 and costs the player one health, from 5 to 4.
        Touch(Await<Enemy>(each => each != enemy).gameObject, Player.gameObject);
        Engine.Frame();
        Assert.Equal(new[] { 10, 10, 20, 20 }, Points);
        Assert.Equal(4, Player.Health);
        Enemy leaving = Await<Enemy>(each => true);
        // An enemy placed at y -8.1 is gone within 0.1 s.
        leaving.transform.position = new Vector3(0, -8.1f, 0);
        Run(0.1f);
        Assert.DoesNotContain(leaving, All<Enemy>());

        // Bosses are found by the Boss tag; one hit on a boss with Health 1 adds 10 for the hit
        // and 100 for the kill after the four earlier entries.
        Enemy boss = Await<Enemy>(each => each.gameObject.tag == "Boss");
        boss.Health = 1;
        Touch(Await<Bullet>(bullet => bullet.Direction == 1).gameObject, boss.gameObject);
        Engine.Frame();
        Assert.Equal(new[] { 10, 100 }, Points.Skip(4));
    }

    [Fact]
    public void SpawnerVariesEnemiesBringsBossesFasterEnemiesAndBuffsOnTheColumns()
    {
        Load(1);
        MovePlayerAside();
        List<(Enemy enemy, float time)> spawned = new List<(Enemy, float)>();
        HashSet<float> buffsX = new HashSet<float>();
        // Over 2000 frames, each enemy is recorded with Time.time the first time it sits exactly
        // at y 8, and every x where a buff sits at y 8 is also kept.
        for (int frame = 0; frame < 2000; frame++)
        {
            Engine.Frame();
            spawned.AddRange(All<Enemy>().Where(enemy => enemy.transform.position.y == 8 && !spawned.Any(seen => seen.enemy == enemy)).Select(enemy => (enemy, Time.time)));
            buffsX.UnionWith(All<Buff>().Where(buff => buff.transform.position.y == 8).Select(buff => buff.transform.position.x));
        }
        // Exactly two bosses spawn in this window, and both spawn at x 0.
        Enemy[] bosses = spawned.Select(seen => seen.enemy).Where(enemy => enemy.gameObject.tag == "Boss").ToArray();
        Assert.Equal(2, bosses.Length);
        Assert.All(bosses, boss => Assert.Equal(0, boss.transform.position.x));
        (Enemy enemy, float time)[] enemies = spawned.Where(seen => seen.enemy.gameObject.tag == "Enemy").ToArray();
        // Two normal enemies in a row never share an object name or a column.
        for (int i = 1; i < enemies.Length; i++)
        {
            Assert.NotEqual(enemies[i - 1].enemy.gameObject.name, enemies[i].enemy.gameObject.name);
            Assert.NotEqual(enemies[i - 1].enemy.transform.position.x, enemies[i].enemy.transform.position.x);
        }
        // The gap between spawns starts at 3 s and has dropped to 2.8 s by the last pair, checked
        // to two decimals.
        Assert.Equal(3f, enemies[1].time - enemies[0].time, 2);
        Assert.Equal(2.8f, enemies[^1].time - enemies[^2].time, 2);
        // Engine.Shown logs displayed text as the object name, a colon, then the text.
        Assert.Contains("MoreEnemiesText: //There will be more enemies after this moment...", Engine.Shown);
        // A buff falls half a unit nearer the middle than a spawn column, on both sides.
        Assert.Subset(new HashSet<float> { -3.5f, -1.5f, 0, 1.5f, 3.5f }, buffsX);
        // Subset only limits which values may appear; this check also requires a buff left of the
        // middle.
        Assert.Contains(buffsX, x => x < 0);
    }

    [Fact]
    public void BuffsRaiseTheirCircleEffectKillAllOrShieldAndLeaveTheScreen()
    {
        Load(1);
        MovePlayerAside();
        // The test waits 1 s after the kill-all buff appears so enemies are present, and Points is
        // cleared so that only the buff's awards remain.
        Buff killAll = Await<Buff>(buff => buff.gameObject.tag == "KillAllBuff");
        Run(1f);
        int enemies = All<Enemy>().Length;
        Assert.True(enemies > 0);
        Points.Clear();
        Touch(killAll.gameObject, Player.gameObject);
        // Each enemy on screen dies for 20 with no 10 for a hit; one CircleEffect takes the buff's
        // colour and is gone after 1.1 s.
        Assert.Equal(Enumerable.Repeat(20, enemies), Points);
        CircleEffect effect = Assert.Single(All<CircleEffect>());
        Assert.Equal(killAll.GetComponent<SpriteRenderer>().color, effect.GetComponent<SpriteRenderer>().color);
        Run(1.1f);
        Assert.Empty(All<CircleEffect>());

        Buff shield = Await<Buff>(buff => buff.gameObject.tag == "ShieldBuff");
        // The shield buff is taken by shooting it, and the shield then stays active for more than
        // 4.9 s but less than 5.1 s.
        Touch(Await<Bullet>(bullet => bullet.Direction == 1).gameObject, shield.gameObject);
        Assert.True(Find("Shield").activeSelf);
        Run(4.9f);
        Assert.True(Find("Shield").activeSelf);
        Run(0.2f);
        Assert.False(Find("Shield").activeSelf);
        Buff missed = Await<Buff>(buff => true);
        // A buff at y -8.9 is removed within 0.1 s, and no other buff exists by then.
        missed.transform.position = new Vector3(0, -8.9f, 0);
        Run(0.1f);
        Assert.Empty(All<Buff>());
    }

    [Fact]
    public void HeartIconShowsLivesAndFlashesAtEachHit()
    {
        Load(1);
        Run(0.1f);
        Assert.Equal("5", Shown("Lives").text);
        // Touching a bullet to the player drops Lives from 5 to 4 and logs the
        // HeartIconChangeColor trigger exactly once.
        Touch(All<Bullet>()[0].gameObject, Player.gameObject);
        Assert.Equal("4", Shown("Lives").text);
        Assert.Single(Engine.Shown, "HeartIcon animator: HeartIconChangeColor");
        // Negative health is shown as 0.
        Player.Health = -2;
        Engine.Frame();
        Assert.Equal("0", Shown("Lives").text);
    }

    [Fact]
    public void PauseStopsTimeUntilPressedAgain()
    {
        Load(1);
        Input.SetAxis("Horizontal", 1);
        Run(2.9f);
        float x = Player.transform.position.x;
        int bullets = All<Bullet>().Length;
        // After a pause at 2.9 s, two seconds pass with the player still, no enemy spawned and the
        // bullet count unchanged.
        Press("PauseButton");
        Run(2f);
        Assert.Equal(x, Player.transform.position.x);
        Assert.Empty(All<Enemy>());
        Assert.Equal(bullets, All<Bullet>().Length);
        Press("PauseButton");
        // An enemy appears 0.2 s after unpausing, so the spawn timing picks up where it stopped
        // instead of starting over.
        Run(0.2f);
        Assert.Single(All<Enemy>());
        Assert.True(Player.transform.position.x > x);
    }

    [Fact]
    public void GameOverShowsScoresSavesTheHighScoreAndRestartsOrGoesToTheMenu()
    {
        Load(1);
        Enemy enemy = Await<Enemy>(each => true);
        // A hit and a kill make 30 points; at Health 1 one hit kills the player, and the object is
        // gone after one more frame.
        Touch(Await<Bullet>(bullet => bullet.Direction == 1).gameObject, enemy.gameObject);
        Player.Health = 1;
        Touch(Await<Bullet>(bullet => bullet.Direction == 1).gameObject, Player.gameObject);
        Engine.Frame();
        Assert.Null(Find("Player"));
        Assert.True(Find("GameOver").GetComponent<Image>().enabled);
        Assert.Equal("score: 30", Shown("Score").text);
        Assert.Equal("high score: 30", Shown("HighScore").text);
        Assert.Equal((Color)new Color32(166, 233, 115, 255), Shown("HighScore").color);

        // A lower score keeps the high score, which is then not green.
        Press("RestartButton");
        // After a restart the score starts again, so dying with no points leaves the saved 30.
        Engine.Frame();
        Assert.False(Find("GameOver").GetComponent<Image>().enabled);
        Player.Health = 1;
        Touch(Await<Bullet>(bullet => true).gameObject, Player.gameObject);
        Assert.Equal("high score: 30", Shown("HighScore").text);
        Assert.Equal(new Color(), Shown("HighScore").color);

        Press("MainMenuButton");
        // Scene 0 is loaded within 5.1 s of the press, and its label reads the same saved score
        // because prefs were cleared only inside Load.
        Run(5.1f);
        Assert.Equal(0, Engine.Scene);
        Assert.Equal("high score: 30", Shown("HighScore").text);
    }
}
