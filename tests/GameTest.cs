using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scenes with a fixed seed and cleared prefs, and drives the stand-in as the
/// program does; Points collects what Enemy.OnIncreaseScore awards.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<int> Points = new List<int>();

    protected GameTest() { Enemy.OnIncreaseScore += Points.Add; }
    public void Dispose() { Enemy.OnIncreaseScore -= Points.Add; }

    protected static void Load(int scene)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(3);
        PlayerPrefs.DeleteAll();
        Engine.Scenes = Scenes.All;
        Engine.Load(scene);
    }

    protected static void Run(float seconds) { Engine.Run(seconds); }
    protected static GameObject Find(string name) { return GameObject.Find(name); }
    protected static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }
    protected static void Press(string button) { Find(button).GetComponent<Button>().Press(); }
    protected static Player Player { get { return Find("Player").GetComponent<Player>(); } }
    protected static Gun PlayerGun { get { return Find("Player").GetComponentInChildren<Gun>(); } }
    protected static Text Shown(string name) { return Find(name).GetComponent<Text>(); }

    /// <summary>Moves the player out of the spawn columns, where its bullets hit nothing.</summary>
    protected static void MovePlayerAside() { Player.transform.position = new Vector3(12, -4, 0); }

    /// <summary>Runs frame by frame until a component of the scene matches, and returns it.</summary>
    protected static T Await<T>(Func<T, bool> match) where T : UnityEngine.Object
    {
        for (int frame = 0; frame < 5000; frame++)
        {
            T found = All<T>().FirstOrDefault(match);
            if (found != null) { return found; }
            Engine.Frame();
        }
        throw new Exception("none came");
    }

    protected static int Count(string name) { return All<Transform>().Count(t => t.gameObject.name == name); }

    /// <summary>Puts the object where the target is, so that they touch at the next frame.</summary>
    protected static void Touch(GameObject gameObject, GameObject target)
    {
        gameObject.transform.position = target.transform.position;
        Engine.Frame();
    }
}
