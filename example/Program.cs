using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: loads scene 0 and plays one session as a user would, while the console
/// shows what the stand-in displays. An optional seed argument makes a run repeatable.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            UnityEngine.Random.InitState(int.Parse(args[0]));
        }
        Enemy.OnIncreaseScore += points => Say("score +" + points);
        Buff.OnCircleEffectInstantiate += (color, position) => Say("buff taken at x " + position.x);
        Engine.Scenes = Scenes.All;
        Engine.Load(0);

        Engine.Run(6f);
        Say("pressing start");
        Press("StartButton");
        Engine.Run(3f);
        Say("scene " + Engine.Scene + " loaded");

        // Sweeps across the spawn columns, pausing once, until game over or the time cap.
        for (int step = 0; step < 200 && GameObject.Find("Player") != null; step++)
        {
            if (step == 5)
            {
                float x = GameObject.Find("Player").transform.position.x;
                Say("pause");
                Press("PauseButton");
                Engine.Run(2f);
                Say("after 2 s of pause the player is still at x " + x + ": " + (GameObject.Find("Player").transform.position.x == x) + "; resume");
                Press("PauseButton");
            }
            Input.SetAxis("Horizontal", step % 4 < 2 ? 1 : -1);
            Engine.Run(0.75f);
        }
        Engine.Run(1f);
        Say("pressing main menu");
        Press("MainMenuButton");
        Engine.Run(6f);
        Say("pressing off");
        Press("OffButton");
        Engine.Run(5f);
        Say(Engine.HasQuit ? "the game has quit" : "the game did not quit");
    }

    private static void Press(string button)
    {
        GameObject.Find(button).GetComponent<Button>().Press();
    }

    private static void Say(string line)
    {
        Console.WriteLine("> " + line);
    }
}
