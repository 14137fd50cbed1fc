/*
 * Checks the menu's table-driven rules by opening GameMenu through MenuTests.OpenMenu with seeded
 * saved integers and comparing the shown text, button states, saved preferences and the scene that
 * loads. It covers which level buttons unlock, how the PlayTutorial counter chooses between the
 * tutorial and the run, on which launches the rate-us panel opens, what Cancel in settings
 * restores, and how many helmets each paid pack adds.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the menu rests on: unlocks, the tutorial counter, loading, rate-us launches, cancelled settings, packs.</summary>
public class MenuRulesTests
{
    /// <summary>
    /// The order matters: button i must be enabled exactly when i is below the row's unlock count.
    /// </summary>
    static readonly string[] LevelButtons =
        { "OpenFirstLevel", "OpenFiveLevel", "OpenTenLevel", "OpenFiveteenLevel", "OpenTwentyLevel", "OpenTwentyFiveLevel", "OpenLastGameLevel" };

    [Theory]
    [InlineData(0, 30, "Let's play tutorial first ", 0)]
    [InlineData(1, 30, "Let's play tutorial first ", 0)]
    [InlineData(2, 4, "Last checkpoint at Level 1", 1)]
    [InlineData(2, 5, "Last checkpoint at Level 5", 2)]
    [InlineData(2, 14, "Last checkpoint at Level 10", 3)]
    [InlineData(2, 15, "Last checkpoint at Level 15", 4)]
    [InlineData(2, 20, "Last checkpoint at Level 20", 5)]
    [InlineData(2, 29, "Last checkpoint at Level 25", 6)]
    [InlineData(2, 30, "Last Game", 7)]
    public void LevelButtons_UnlockByTutorialCounterAndLastLevel(int playTutorial, int lastLevel, string checkpoint, int unlocked)
    {
        MenuTests.OpenMenu(("PlayTutorial", playTutorial), ("LAST_LEVEL", lastLevel));
        // Carriage returns are stripped and the trailing newline is required, so the checkpoint
        // text must match the whole line. While the counter is below 2 the tutorial message wins;
        // otherwise the last level rounds down to 1, 5, 10, 15, 20 or 25, and 30 reads "Last
        // Game".
        Assert.Contains("LastCheckPoint: " + checkpoint + "\n", Play.Run("show").Replace("\r", ""));
        for (int i = 0; i < LevelButtons.Length; i++)
            Assert.Equal(i < unlocked, Play.Get<Button>(LevelButtons[i]).enabled);
        Assert.Equal(0, Host.Exceptions);
    }

    [Theory]
    [InlineData(0, 1, 1, "Tutorial")]
    [InlineData(0, 2, 3, "Tutorial")]
    [InlineData(1, 1, 2, "Tutorial")]
    [InlineData(2, 1, 2, "GamePlay")]
    [InlineData(5, 1, 5, "GamePlay")]
    public void Play_CountsTheTutorialAndLoadsTheTutorialWhileCounterAtMostOne(int playTutorial, int clicks, int counter, string scene)
    {
        MenuTests.OpenMenu(("PlayTutorial", playTutorial));
        // Starting from 0, one click leaves the counter at 1 and two leave it at 3; from 2 upward
        // the clicks do not change it.
        for (int i = 0; i < clicks; i++) Play.Run("click Play");
        Assert.Equal(counter, PlayerPrefs.GetInt("PlayTutorial"));
        Assert.True(Play.Until(() => Host.ActiveScene == scene, 90));
        Assert.Equal(0, Host.Exceptions);
    }

    [Theory]
    [InlineData("goTutorial")]
    [InlineData("OpenTutorial")]
    public void TutorialButtons_LoadTheTutorialOnceItIsDone(string button)
    {
        MenuTests.OpenMenu(("PlayTutorial", 2));
        Play.Run("click " + button);
        Assert.True(Play.Until(() => Host.ActiveScene == "Tutorial", 90));
        Assert.Equal(0, Host.Exceptions);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(4, true)]
    [InlineData(5, false)]
    [InlineData(9, true)]
    [InlineData(19, true)]
    [InlineData(29, true)]
    [InlineData(40, false)]
    [InlineData(49, true)]
    public void RateUs_OpensOnLaunches5_10_20_30_50(int launchesBefore, bool opens)
    {
        // The panel opens when the stored count before this launch is 4, 9, 19, 29 or 49, and the
        // count rises by one on every launch, whether or not the panel opens.
        MenuTests.OpenMenu(("RateUs", launchesBefore));
        Assert.Equal(opens, GameObject.Find("RateUsPanel") != null);
        Assert.Equal(launchesBefore + 1, PlayerPrefs.GetInt("RateUs"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Theory]
    [InlineData(false, 0f)]
    [InlineData(true, -20f)]
    public void CancelSettings_RestoresTheSlidersToTheSavedVolumes(bool saveFirst, float restored)
    {
        MenuTests.OpenMenu();
        Play.Run("slider SetVolume -20", "slider SetVolumeEffect -20");
        // Saving and then reopening settings makes -20 the value Cancel restores; without a save,
        // Cancel goes back to 0.
        if (saveFirst) Play.Run("click SaveSettings", "click settingsMenuShow");
        Play.Run("slider SetVolume -50", "slider SetVolumeEffect -50", "click CancelSettings");
        Assert.Equal(restored, Play.Get<Slider>("SetVolume").value);
        Assert.Equal(restored, Play.Get<Slider>("SetVolumeEffect").value);
        Assert.Equal(restored, PlayerPrefs.GetFloat("volumeMain"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Theory]
    [InlineData("helmet.1000", 1000, "Success added 1000 helmet!")]
    [InlineData("helmet.10000", 10000, "Success added 10000 helmet!")]
    [InlineData("helmet.20000", 20000, "Success added 20000 helmet!")]
    [InlineData("helmet.30000", 30000, "Success added 30000 helmet!")]
    [InlineData("nothing", 0, "Welcome!!")]
    public void PaidPacks_AddTheirOwnHelmets(string pack, int added, string notification)
    {
        MenuTests.OpenMenu(("COINS", 7));
        // Payments are answered as paid from here on, so the clicked pack's purchase goes through.
        UnityEngine.Purchasing.IAPButton.AnswerPaid(true);
        Assert.Contains("NotificationText: " + notification, Play.Run("click " + pack, "show"));
        // The seed of 7 shows that the pack adds to the balance instead of replacing it; the
        // "nothing" button adds 0 and shows the welcome text.
        Assert.Equal(7 + added, PlayerPrefs.GetInt("COINS"));
        Assert.Equal(0, Host.Exceptions);
    }
}
