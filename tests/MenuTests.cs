/*
 * Plays the Splash, EndGame and GameMenu scenes and checks what each one shows, loads and saves.
 * OpenMenu is the shared entry point, reused by other test classes: it clears the session, seeds
 * saved integers, starts GameMenu and runs two frames. The tests then drive the scene with Play
 * commands (clicks, keys, sliders, drags, waits). They inspect animator flags, components found by
 * object name, saved preferences and Host's logs and active scene. Payment answers are controlled
 * through IAPButton, and every test requires that no exception was raised along the way.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The Splash, GameMenu and EndGame scenes, played as the start builds them.</summary>
public class MenuTests
{
    /// <summary>A fresh session on the menu with the given saved numbers, after its first frames.</summary>
    internal static void OpenMenu(params (string key, int value)[] saved)
    {
        // Clearing comes first and the seeds are written before Start, so the scene reads exactly
        // these values as it loads; the two frames let its start-up code run.
        Play.Fresh();
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        Play.Start("GameMenu");
        Play.Run("wait 2");
    }

    [Fact]
    public void Splash_FadesThenLoadsTheMenu()
    {
        Play.Fresh();
        Play.Start("Splash");
        var fade = Play.Get<Animator>("FadeBackground");
        Play.Run("wait 1");
        // The fade-out flag is set in the very first frame.
        Assert.True(fade.GetBool("FadeOut"));
        Play.Run("wait 124");
        // By frame 125 the fade-in flag is set while Splash is still active, and the menu must
        // load within 30 frames after that.
        Assert.True(fade.GetBool("FadeIn"));
        Assert.Equal("Splash", Host.ActiveScene);
        Assert.True(Play.Until(() => Host.ActiveScene == "GameMenu", 30));
        Assert.Equal(0, Host.Exceptions);
    }

    [Theory]
    [InlineData("MenuGame", "GameMenu")]
    [InlineData("PlayGame", "GamePlay")]
    [InlineData("RestartGame", "EndGame")]
    [InlineData("TutorialGame", "Tutorial")]
    public void SceneButtons_LoadTheirScene(string button, string scene)
    {
        Play.Fresh();
        Play.Start("EndGame");
        var old = GameObject.Find(button);
        Play.Run("wait 1", "click " + button, "wait 1");
        Assert.Equal(scene, Host.ActiveScene);
        // Unity's overloaded equality reports a destroyed object as null, so this shows the old
        // scene's button was unloaded.
        Assert.True(old == null);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void Progress_ShowsSavedValuesAndCheckpoint()
    {
        OpenMenu(("BEST_DISTANCE", 1234), ("COINS", 56), ("PlayTutorial", 2), ("LAST_LEVEL", 12));
        var shown = Play.Run("show");
        Assert.Contains("BestDistance: 1234m", shown);
        Assert.Contains("Coins: 56", shown);
        Assert.Contains("LastLevel: 12", shown);
        Assert.Contains("LastCheckPoint: Last checkpoint at Level 10", shown);
        // With LAST_LEVEL 12 the checkpoint is 10, so the fifteen button is locked: clicking it is
        // reported as disabled and the scene stays put.
        Assert.Contains("OpenFiveteenLevel is disabled", Play.Run("click OpenFiveteenLevel"));
        Assert.Equal("GameMenu", Host.ActiveScene);
        Assert.Equal(0, Host.Exceptions);
    }

    [Theory]
    [InlineData("Play", 30)]
    [InlineData("OpenFirstLevel", 1)]
    [InlineData("OpenFiveLevel", 5)]
    [InlineData("OpenTenLevel", 10)]
    [InlineData("OpenFiveteenLevel", 15)]
    [InlineData("OpenTwentyLevel", 20)]
    [InlineData("OpenTwentyFiveLevel", 25)]
    [InlineData("OpenLastGameLevel", 30)]
    public void LevelButtons_StoreTheStartLevelAndLoadTheRun(string button, int firstLevel)
    {
        OpenMenu(("PlayTutorial", 2), ("LAST_LEVEL", 30));
        Play.Run("click " + button);
        Assert.Equal("Normal", PlayerPrefs.GetString("COME_BACK"));
        // Play stores the last level, which is 30 here, while each level button stores its own
        // level; both set COME_BACK to Normal.
        Assert.Equal(firstLevel, PlayerPrefs.GetInt("FIRST_LEVEL"));
        Assert.True(Play.Until(() => Host.ActiveScene == "GamePlay", 90));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void SpaceReleased_FadesMusicAndLoadsTheTutorialWithTheBar()
    {
        OpenMenu();
        var music = Play.Get<AudioSource>("BackSound");
        var start = Play.Get<AudioSource>("StartGameSound");
        Assert.True(music.isPlaying);
        Play.Run("key Space", "wait 1");
        Assert.True(start.isPlaying);
        Assert.True(Play.Get<Animator>("LeftSideUi").GetBool("Hide"));
        Assert.True(Play.Get<Animator>("LoadingBackground").GetBool("FadeIn"));
        Play.Run("wait 62");
        // After 62 frames the menu music has faded to silence and the loading text shows a
        // percentage of at least 1.
        Assert.True(music.volume <= 0);
        Assert.Matches(@"LoadingText: [1-9]\d*%", Play.Run("show"));
        Assert.True(Play.Get<Slider>("LoadingBar").value > 0);
        Assert.True(Play.Until(() => Host.ActiveScene == "Tutorial", 10));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void Pages_ShowAndHideByTheirButtons()
    {
        OpenMenu();
        var settings = Play.Get<Animator>("SettingsPanel");
        var level = Play.Get<Animator>("LevelPage");
        var store = Play.Get<Animator>("StorePage");
        var character = Play.Get<Animator>("CharacterPage");
        Play.Run("click settingsMenuShow", "click levelPageShow");
        Assert.True(settings.GetBool("Play"));
        // The page being shown moves to sibling index 5, and later siblings draw on top in Unity
        // UI. Opening settings hides the character page and leaves the level page unplayed.
        Assert.Equal(5, settings.transform.GetSiblingIndex());
        Assert.True(character.GetBool("Hide"));
        Assert.False(level.GetBool("Play"));
        Play.Run("click CancelSettings", "click levelPageShow");
        Assert.True(settings.GetBool("Hide"));
        Assert.True(level.GetBool("Play"));
        Assert.Equal(5, level.transform.GetSiblingIndex());
        Play.Run("click storePageShow");
        Assert.True(level.GetBool("Hide"));
        Assert.True(store.GetBool("Play"));
        Assert.Equal(5, store.transform.GetSiblingIndex());
        Play.Run("click storePageHide");
        Assert.True(store.GetBool("Hide"));
        // Hiding the store sends it back to index 0 and plays the character page again.
        Assert.Equal(0, store.transform.GetSiblingIndex());
        Assert.True(character.GetBool("Play"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void Settings_SetMixersAndQualityAndAreReadNextTime()
    {
        OpenMenu();
        var menu = Play.Get<SettingsMenu>("MenuManager");
        Play.Run("slider SetVolume -20", "slider SetVolumeEffect -10", "dropdown setGraphicQuality 1");
        // GetFloat returns true only when the mixer exposes that parameter, so the assertion also
        // requires that the parameter exists.
        Assert.True(menu.audioMixer.GetFloat("volumeMain", out var main) && main == -20);
        Assert.True(menu.audioEffect.GetFloat("volumeEffect", out var effect) && effect == -10);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Play.Run("click SaveSettings");
        Assert.Contains("Saved", Host.Logs);
        // Reopening the menu shows that the saved volumes and quality are read back into the
        // controls.
        Play.Start("GameMenu");
        Play.Run("wait 2");
        Assert.Equal(-20, Play.Get<Slider>("SetVolume").value);
        Assert.Equal(-10, Play.Get<Slider>("SetVolumeEffect").value);
        Assert.Equal(1, Play.Get<TMP_Dropdown>("setGraphicQuality").value);
        Assert.Equal(1, PlayerPrefs.GetInt("Graphic"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void ResetData_ClearsProgressAndTheMenuShowsIt()
    {
        OpenMenu(("COINS", 500), ("PlayTutorial", 2), ("LAST_LEVEL", 12));
        // The reset takes effect in the same frame, with no reload: coins drop to 0, the tutorial
        // message returns, and the first level button locks.
        var shown = Play.Run("click ResetData", "show");
        Assert.Contains("Coins: 0", shown);
        Assert.Contains("LastCheckPoint: Let's play tutorial first ", shown);
        Assert.Equal(0, PlayerPrefs.GetInt("LAST_LEVEL"));
        Assert.Contains("OpenFirstLevel is disabled", Play.Run("click OpenFirstLevel"));
        Assert.Equal(0, Host.Exceptions);
    }

    /// <summary>
    /// For a rotation about the y axis alone, y = sin(θ/2) and w = cos(θ/2), so 2·atan2(y, w)
    /// recovers θ in degrees. Any tilt on another axis would skew the result.
    /// </summary>
    static float Yaw(GameObject go) => 2 * MathF.Atan2(go.transform.rotation.y, go.transform.rotation.w) * Mathf.Rad2Deg;

    [Fact]
    public void Characters_OneShownTurningAndChosenByButtons()
    {
        OpenMenu();
        var shown = GameObject.Find("Char0");
        Assert.Null(GameObject.Find("Char1"));
        float yaw = Yaw(shown);
        Play.Run("wait 10");
        // The shown character turns one degree per frame, so 10 frames add 10 degrees, compared to
        // two decimal places.
        Assert.Equal(yaw + 10, Yaw(shown), 2);
        Play.Run("drag Char0 0.5");
        // The drag turns it back by 0.5 x 20 degrees; the frame after the mouse is up turns it by 1.
        Assert.Equal(yaw + 1, Yaw(shown), 2);
        var text = Play.Run("click chooseCharacter2", "show");
        Assert.Contains("CharacterName: Archer", text);
        Assert.Contains("CharacterPrice: 5000", text);
        Assert.Null(GameObject.Find("Char0"));
        // Choosing a character replaces the shown one: Char0 is gone, and Char2 appears with its
        // model and its buy button.
        Assert.NotNull(GameObject.Find("Char2").transform.Find("Model"));
        Assert.NotNull(GameObject.Find("BuyButton2"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void StorePack_UnpaidFromTheStart_PaidAddsHelmets()
    {
        OpenMenu();
        Play.Run("click helmet.5000");
        // No payment answer has been set yet, so the first purchase fails with a log line and
        // leaves the coins and the notification untouched.
        Assert.Contains("Purchase of helmet.5000 failed: unpaid", Host.Logs);
        Assert.Equal(0, PlayerPrefs.GetInt("COINS"));
        Assert.Null(GameObject.Find("NotificationSuccessPanel"));
        IAPButton.AnswerPaid(true);
        var shown = Play.Run("click helmet.5000", "show");
        Assert.Contains("NotificationText: Success added 5000 helmet!", shown);
        Assert.Contains("SuccessCoinsText: You have 5000 helmet now.", shown);
        // After a paid purchase, the notification, its balance line and the menu's coin count all
        // show the new total.
        Assert.Contains("Coins: 5000", shown);
        Play.Run("click closeNotif");
        Assert.Null(GameObject.Find("NotificationSuccessPanel"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void RateUs_OpensOnTheFifthLaunch_GiveRateOpensTheStore()
    {
        OpenMenu(("RateUs", 4));
        Assert.NotNull(GameObject.Find("RateUsPanel"));
        Play.Run("click giveRate");
        Assert.Contains("OpenURL market://details?id=com.example.runnergame", Host.Logs);
        // The panel is still open 10 frames after the click and gone by 20, and the launch count
        // stays at 5.
        Play.Run("wait 10");
        Assert.NotNull(GameObject.Find("RateUsPanel"));
        Play.Run("wait 10");
        Assert.Null(GameObject.Find("RateUsPanel"));
        Assert.Equal(5, PlayerPrefs.GetInt("RateUs"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void Theme_ColoursChangeAndEveryButtonClicks()
    {
        OpenMenu();
        var background = Play.Get<Image>("Background");
        var play = Play.Get<Image>("Play");
        var (firstBackground, firstPlay) = (background.color, play.color);
        // The background colour changes within 300 frames, and by then the Play button's colour
        // differs from its first value too.
        Assert.True(Play.Until(() => !background.color.Equals(firstBackground), 300));
        Assert.NotEqual(firstPlay, play.color);
        var buttons = Host.ActiveObjects().Where(go => go.GetComponent<Button>() != null).ToList();
        // Every active object with a Button also carries clickSound, and clicking one makes that
        // object's AudioSource play.
        Assert.All(buttons, go => Assert.NotNull(go.GetComponent<clickSound>()));
        Play.Run("click settingsMenuShow");
        Assert.True(Play.Get<AudioSource>("settingsMenuShow").isPlaying);
        // That single click leaves countTutorial at 1.
        Assert.Equal(1, Play.Get<firstTutorial>("MenuManager").countTutorial);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void Location_OffOnTheDevice_StopsAtOnce()
    {
        OpenMenu();
        Play.Run("wait 60");
        Assert.Equal(LocationServiceStatus.Stopped, Input.location.status);
        // With location off on the device, the service reports Stopped, and neither a location log
        // line nor a timeout line appears.
        Assert.DoesNotContain(Host.Logs, line => line.StartsWith("Location") || line == "Timed out");
        Assert.Equal(0, Host.Exceptions);
    }
}
