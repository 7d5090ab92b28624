/*
 * Checks scene 0, the menu, by stepping time and reading Engine.Shown, a log of displayed text and
 * animator triggers. The title is typed and then its cursor blinks, the menu controls stay hidden
 * for about five seconds, and the Start and Off buttons and the saved high score are driven
 * through button presses and ScoreManager.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Scene 0, the main menu: jobs 1 to 6 of shared/JOBS.md.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void TitleIsTypedThenItsCursorBlinks()
    {
        Load(0);
        Run(6f);
        string[] shown = Engine.Shown.Where(line => line.StartsWith("GameName: ")).Select(line => line.Substring(10)).ToArray();
        // The 10 is the length of the "GameName: " prefix; the first twelve entries show the
        // typing, and after that the cursor alternates on "WHY FLY".
        Assert.Equal(new[] { "_", "", "W_", "WH_", "WHY_", "WHY _", "WHY F_", "WHY FL_", "WHY FLY_", "WHY FLY ", "WHY FLY_", "WHY FLY " }, shown.Take(12));
        Run(6f);
        // Six more seconds must add more than eight entries, so the blinking keeps going.
        Assert.True(Engine.Shown.Count(line => line.StartsWith("GameName: ")) > shown.Length + 8);
    }

    [Fact]
    public void MenuIsRevealedAfterFiveSeconds()
    {
        Load(0);
        Run(4.9f);
        Assert.False(Shown("HighScore").enabled || Shown("TapToStart").enabled);
        // A press on Start before the reveal has no effect, and the scene is still 0 three seconds
        // later.
        Press("StartButton");
        Run(0.2f);
        Assert.True(Shown("HighScore").enabled && Shown("TapToStart").enabled);
        Run(3f);
        Assert.Equal(0, Engine.Scene);
    }

    [Fact]
    public void MenuShowsTheSavedHighScore()
    {
        Load(0);
        // The score is saved, and then the scene is reloaded without clearing prefs, so the menu
        // shows it after the reveal.
        Find("HighScore").GetComponent<ScoreManager>().SaveScore(250);
        Engine.Load(0);
        Run(5.1f);
        Assert.Contains("HighScore: high score: 250", Engine.Shown);
    }

    [Fact]
    public void CursorIsSetAtAwake()
    {
        Load(0);
        // At load, the only log line is the cursor setup.
        Assert.Equal(new[] { "cursor: cursor ForceSoftware" }, Engine.Shown);
    }

    [Fact]
    public void StartTweensTheMenuAwayShowsProgressThenLoadsTheGame()
    {
        Load(0);
        Run(5.1f);
        Press("StartButton");
        Run(0.5f);
        // Halfway through, the panel and the background move in opposite directions; the progress
        // bar appears only once the tween ends, and the game scene loads about a second later.
        Assert.InRange(Find("MenuPanel").transform.position.y, 5f, 7f);
        Assert.InRange(Find("Background").transform.position.y, -7f, -5f);
        Assert.False(Find("LoadProgressBar").activeSelf);
        Run(0.6f);
        Assert.Equal(12f, Find("MenuPanel").transform.position.y);
        Assert.True(Find("LoadProgressBar").activeSelf);
        Assert.Equal(0, Engine.Scene);
        Run(1f);
        Assert.Equal(1, Engine.Scene);
    }

    [Fact]
    public void OffButtonRotatesThenQuitsTwoSecondsLater()
    {
        Load(0);
        Run(0.1f);
        Press("OffButton");
        // The quit happens between 2 and 2.2 s after the press.
        Assert.Contains("OffButton animator: OffButtonRotate", Engine.Shown);
        Run(1.9f);
        Assert.False(Engine.HasQuit);
        Run(0.2f);
        Assert.True(Engine.HasQuit);
    }
}
