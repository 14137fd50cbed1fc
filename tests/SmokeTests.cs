/*
 * Runs the game through the Play and Host harness: Play.Fresh resets state, Play.Start opens a
 * scene, Play.Run sends text commands, and each test ends by checking that Host recorded no
 * exceptions.
 */
using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void EveryScene_Loads()
    {
        Play.Fresh();
        foreach (var s in new[] { "Splash", "GameMenu", "Tutorial", "GamePlay", "EndGame" })
        {
            Play.Start(s);
            Play.Run("wait 2");
            Assert.Equal(s, Host.ActiveScene);
        }
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void FirstCommand_MeetsAStartedScene()
    {
        Play.Fresh();
        // Set after Fresh and before Start, so the menu scene starts with these values.
        PlayerPrefs.SetInt("PlayTutorial", 2);
        PlayerPrefs.SetInt("LAST_LEVEL", 30);
        Play.Start("GameMenu");
        Play.Run("click OpenFiveLevel");
        Assert.True(Play.Until(() => Host.ActiveScene == "GamePlay", 120));
        Assert.Contains("LevelText: LEVEL 5", Play.Run("wait 1", "show"));
        Assert.Equal(0, Host.Exceptions);
    }
}
