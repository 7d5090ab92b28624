using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes and their prefabs, built in code from the real scripts with blank
/// placeholder art, as the stand-in for the scene files that Unity would load.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Index 0 is MainMenu and 1 is Game, matching the LoadScene(1) call on the start button and
    /// LoadScene(0) on the game-over main menu button.
    /// </summary>
    public static readonly Action[] All = { MainMenu, Game };

    /// <summary>Scene 0: the title, the menu with the high score, the start and off buttons.</summary>
    private static void MainMenu()
    {
        Add<GameNameText>(Make("GameName", typeof(Text)), "_writeSpeed", 0.2f);
        // The Text and ScoreManager share one object, so ScoreManager's Start finds the Text and
        // writes the saved high score into it.
        Text score = Make("HighScore", typeof(Text), typeof(ScoreManager)).GetComponent<Text>();
        Text tapToStart = Make("TapToStart", typeof(Text)).GetComponent<Text>();
        tapToStart.text = "tap to start";
        Button start = Make("StartButton", typeof(Button)).GetComponent<Button>();
        // Field names are passed exactly as the script declares them, since Add looks each one up
        // by name.
        Add<MainMenuUIVisibility>(Make("MainMenuUI"), "_scoreText", score, "_tapToStartText", tapToStart, "_transtionButton", start);
        Add<CursorChanger>(Make("CursorChanger"), "_cursorTexture", new Texture2D(32, 32) { name = "cursor" });

        DoMove menuPanel = Add<DoMove>(new GameObject("MenuPanel", typeof(RectTransform)), "_position", new Vector3(0, 12, 0), "_duration", 1f, "_isRectTransform", true);
        DoMove background = Add<DoMove>(Make("Background"), "_position", new Vector3(0, -12, 0), "_duration", 1f);
        LoadProgress loadProgress = Add<LoadProgress>(Make("LoadProgress"), "_loadProgress", Make("LoadProgressBar"));
        SceneLoader sceneLoader = Add<SceneLoader>(Make("SceneLoader"), "_delay", 2f);
        // Listeners run in the order added: both moves and the load progress start at once, and
        // the scene switch comes after SceneLoader's 2 s delay, at the end of that frame.
        start.onClick.AddListener(menuPanel.RectTransformDoMove);
        start.onClick.AddListener(background.TransformDoMove);
        start.onClick.AddListener(loadProgress.ShowLoadProgress);
        start.onClick.AddListener(() => sceneLoader.LoadScene(1));

        OffButton off = Make("OffButton", typeof(Button), typeof(Animator), typeof(OffButton)).GetComponent<OffButton>();
        off.GetComponent<Button>().onClick.AddListener(off.ExitGame);
    }

    /// <summary>Scene 1: the player, the spawner with its prefabs, the lives, pause and game over.</summary>
    private static void Game()
    {
        GameObject bullet = BulletPrefab("Bullet", 500f, false);
        GameObject critBullet = BulletPrefab("CritBullet", 500f, true);
        GameObject enemyBullet = BulletPrefab("EnemyBullet", 300f, false);

        // The player's box is solid, so touching an enemy's solid box sends OnCollisionEnter2D,
        // while bullets and buffs are triggers and send OnTriggerEnter2D.
        GameObject player = Body(Make("Player", tag: "Player"), 1f, false);
        // The Gun is a child of the player, so Player's Start finds it with
        // GetComponentInChildren.
        Add<Gun>(Make("Gun", parent: player, types: typeof(AudioSource)), "_isHaveCriticalDamage", true, "_critChance", 4, "_bulletGameObject", bullet,
            "_critBulletGameObject", critBullet, "_level", 2, "_reloadTime", 0.4f, "_direction", 1f, "_spawnOffsetY", 0.8f);
        GameObject shield = Make("Shield", tag: "Shield", parent: player);
        Add<BoxCollider2D>(shield).size = new Vector2(2.2f, 2.2f);
        shield.GetComponent<BoxCollider2D>().isTrigger = true;
        // The shield starts inactive; Player's shield coroutine turns it on for _shieldTime, here
        // 5 s, when a shield buff is taken.
        shield.SetActive(false);
        Player playerScript = Add<Player>(player, "_health", 5, "_speed", 300f, "_shieldTime", 5f, "_shield", shield);
        player.transform.position = new Vector3(0, -4, 0);

        GameObject explosion = Engine.Prefab(Make("Explosion"));
        List<GameObject> enemies = new List<GameObject> { EnemyPrefab("Enemy", "Enemy", 2, 100f, 1f, enemyBullet, explosion), EnemyPrefab("FastEnemy", "Enemy", 1, 150f, 1f, enemyBullet, explosion) };
        List<GameObject> bosses = new List<GameObject> { EnemyPrefab("Boss", "Boss", 12, 40f, 2f, enemyBullet, explosion) };
        List<GameObject> buffs = new List<GameObject> { BuffPrefab("ShieldBuff", new Color32(110, 180, 255, 255)), BuffPrefab("KillAllBuff", new Color32(255, 90, 90, 255)) };
        // The spawn coordinates give five x columns two units apart and a single y of 8.
        Add<EnemySpawner>(Make("EnemySpawner"), "_isVertical", true, "_spawnBosses", true, "_spawnBuffs", true, "_enemySpawnDelay", 3f, "_bossSpawnDelay", 15f,
            "_buffsSpawnDelay", 9f, "_enemyList", enemies, "_bossList", bosses, "_buffsList", buffs,
            "_spawnCoordinatesXList", new List<float> { -4, -2, 0, 2, 4 }, "_spawnCoordinatesYList", new List<float> { 8 });

        GameObject circleEffect = Engine.Prefab(Make("CircleEffect", typeof(SpriteRenderer), typeof(CircleEffect)));
        Add<CircleEffectManager>(Make("CircleEffectManager"), "_circleEffectPrefab", circleEffect);

        GameObject heart = Make("HeartIcon", typeof(Animator));
        Make("Lives", parent: heart, types: typeof(Text));
        Add<HeartIcon>(heart, "_player", playerScript);
        PauseButton pause = Make("PauseButton", typeof(Button), typeof(PauseButton)).GetComponent<PauseButton>();
        pause.GetComponent<Button>().onClick.AddListener(pause.Pause);
        Make("MoreEnemiesText", typeof(Text), typeof(MoreEnemiesText));

        // This ScoreManager has no Text, so its Start writes nothing and GameOver uses it only to
        // save and load the high score. The SceneLoader comes through the types list, so its
        // _delay stays 0: a main menu click waits one frame for the zero wait, then the scene
        // loads at that frame's end.
        GameObject panel = Make("GameOver", typeof(Image), typeof(AudioSource), typeof(ScoreManager), typeof(SceneLoader));
        Button restart = Make("RestartButton", parent: panel, types: typeof(Button)).GetComponent<Button>();
        Button mainMenu = Make("MainMenuButton", parent: panel, types: new[] { typeof(Button), typeof(Image) }).GetComponent<Button>();
        GameOver gameOver = Add<GameOver>(panel, "_scoreManager", panel.GetComponent<ScoreManager>(), "_gameOverText", Label(panel, "GameOverText", "GAME OVER"),
            "_gameOverScoreText", Label(panel, "Score", ""), "_gameOverHighScoreText", Label(panel, "HighScore", ""), "_restartButton", restart,
            "_restartButtonText", Label(panel, "RestartText", "restart"), "_mainMenuButton", mainMenu, "_mainMenuButtonImage", mainMenu.GetComponent<Image>(),
            "_mainMenuText", Label(panel, "MainMenuText", "main menu"));
        restart.onClick.AddListener(gameOver.Restart);
        mainMenu.onClick.AddListener(() => panel.GetComponent<SceneLoader>().LoadScene(0));
    }

    private static GameObject BulletPrefab(string name, float speed, bool isCritical)
    {
        // Each call makes its own fire and small-explosion prefabs, so the three bullet kinds do
        // not share them. Bullets are 0.12 unit trigger boxes.
        GameObject bullet = Engine.Prefab(Body(Make(name, tag: "Bullet"), 0.12f, true));
        Add<Bullet>(bullet, "_speed", speed, "_isCriticalBullet", isCritical, "_fireParticle", Engine.Prefab(Make("FireParticle")),
            "_smallExplosionParticle", Engine.Prefab(Make("SmallExplosion")));
        Add<DestroyIfExceededY>(bullet, "_minY", -9f, "_maxY", 9f);
        return bullet;
    }

    private static GameObject EnemyPrefab(string name, string tag, int health, float speed, float size, GameObject enemyBullet, GameObject explosion)
    {
        GameObject enemy = Engine.Prefab(Body(Make(name, tag: tag, types: new[] { typeof(SpriteRenderer), typeof(AudioSource), typeof(EnemyMove) }), size, false));
        Add<Enemy>(enemy, "_isVerticalMoving", true, "_health", health, "_speed", speed, "_direction", -1f, "_explosionPrefab", explosion);
        // The gun sits just below the body: a size 1 enemy gets offset -(0.5 + 0.3) = -0.8 and the
        // size 2 boss -1.3. Only the boss gets level 3.
        Add<Gun>(Make("Gun", parent: enemy, types: typeof(AudioSource)), "_bulletGameObject", enemyBullet, "_level", tag == "Boss" ? 3 : 1,
            "_reloadTime", 2f, "_direction", -1f, "_spawnOffsetY", -(size / 2 + 0.3f));
        return enemy;
    }

    private static GameObject BuffPrefab(string tag, Color color)
    {
        // Name and tag are the same string, and Buff reads the tag to choose between the shield
        // and kill-all events.
        GameObject buff = Engine.Prefab(Body(Make(tag, tag: tag, types: typeof(SpriteRenderer)), 0.6f, true));
        // Clone copies localPosition, so an instantiated buff starts at y 8.
        buff.transform.position = new Vector3(0, 8, 0);
        buff.GetComponent<SpriteRenderer>().color = color;
        // Buff's Start turns this into a velocity of -100 times 0.02 = -2 units per second at the
        // default fixed timestep.
        Add<Buff>(buff, "_speed", 100f);
        Add<DestroyIfExceededY>(buff, "_minY", -9f, "_maxY", 9f);
        return buff;
    }

    private static Text Label(GameObject parent, string name, string text)
    {
        Text label = Make(name, parent: parent, types: typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A Rigidbody2D and a square BoxCollider2D of that size.</summary>
    private static GameObject Body(GameObject gameObject, float size, bool isTrigger)
    {
        gameObject.AddComponent<Rigidbody2D>();
        BoxCollider2D collider = gameObject.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(size, size);
        // Whenever either box of a touching pair is a trigger, Physics sends OnTriggerEnter2D
        // instead of OnCollisionEnter2D.
        collider.isTrigger = isTrigger;
        return gameObject;
    }

    /// <summary>
    /// Calls with only a name and component types come here; calls that name tag or parent use the
    /// overload below.
    /// </summary>
    private static GameObject Make(string name, params Type[] types) { return Make(name, "Untagged", null, types); }

    private static GameObject Make(string name, string tag = "Untagged", GameObject parent = null, params Type[] types)
    {
        GameObject gameObject = new GameObject(name, types) { tag = tag };
        gameObject.transform.SetParent(parent?.transform);
        return gameObject;
    }

    /// <summary>Adds the script and sets its serialized fields, as the scene file would.</summary>
    private static T Add<T>(GameObject gameObject, params object[] fields) where T : Component
    {
        // If the object already has a T, its fields are set rather than a second T being added.
        T component = gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Only non-public instance fields of T are found; public fields such as
            // BoxCollider2D.size are set directly after Add, as for the shield.
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }
}
