/*
 * Checks the run's numeric rules in the GamePlay scene against tables of expected values: levels
 * and their distance thresholds, speed, jump lifts, buyback prices, starting checkpoints, theme
 * colours and the death screen. Most theories start a session through Begin with a come-back mode
 * and a saved level, then read the Manager and Runner fields that the static import exposes. Play
 * drives frames and keys, and Host counts exceptions, so most tests end by requiring none. The
 * restart theory seeds the saved preferences itself, starts the scene, and calls RestartLevel on
 * the scene's GameManager to inspect the counters, ads and checkpoint it leaves behind.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static GamePlayTests;

/// <summary>The rules the run rests on: levels, speed, jumps, prices, restarts and ads.</summary>
public class GamePlayRulesTests
{
    [Theory]
    [InlineData(null, 0, 10, 35)]
    [InlineData("BuyBack", 4, 115, 200)]
    [InlineData("BuyBack", 9, 645, 825)]
    [InlineData("Normal", 10, 825, 1185)]
    [InlineData("Normal", 20, 4465, 4865)]
    [InlineData("Normal", 25, 6465, 6965)]
    [InlineData("Normal", 30, 9065, 9565)]
    public void Level_RisesAtItsThreshold_WhichGrowsByTheNewLevelsGap(string comeBack, int level, float threshold, float next)
    {
        Begin(comeBack, level);
        int start = Manager.dificultLevel;
        Assert.Equal(threshold, Manager.distanceToNextLevel);
        // Survive polls the condition with a limit of 600; if it returns false the level never
        // rose and the test fails.
        Assert.True(Survive(() => Manager.dificultLevel > start, 600));
        Assert.Equal(start + 1, Manager.dificultLevel);
        Assert.True(Manager.countDistance >= threshold);
        // The next threshold is the crossed one plus the new level's gap. For example, when level
        // 10 becomes 11 the threshold moves from 825 to 825 + 360 = 1185, and from level 0 it
        // moves from 10 to 10 + 25 = 35.
        Assert.Equal(next, Manager.distanceToNextLevel);
        // Waiting three more frames and checking again shows that the level rises once per crossed
        // threshold, not on every frame spent past it.
        Play.Run("wait 3");
        Assert.Equal(start + 1, Manager.dificultLevel);
        Assert.Equal(0, Host.Exceptions);
    }

    [Theory]
    [InlineData(null, 0, 8)]
    [InlineData("BuyBack", 3, 9)]
    [InlineData("BuyBack", 6, 10)]
    [InlineData("BuyBack", 8, 11)]
    [InlineData("Normal", 10, 12)]
    [InlineData("BuyBack", 11, 13)]
    [InlineData("Normal", 30, 13)]
    public void Speed_FollowsTheLevel(string comeBack, int level, float speed)
    {
        Begin(comeBack, level);
        // The rows give a step table of 8 at level 0, 9 from 3, 10 from 6, 11 from 8 and 12 at 10.
        // From 11 the speed holds at 13, which is why 30 still reads 13. The base speed and the
        // current speed must agree at the start.
        Assert.Equal(speed, Runner.speed);
        Assert.Equal(speed, Runner.currentSpeed);
    }

    /// <summary>
    /// A press that lifts sets the rising speed to a jump force (13, 11 or 5). The first press
    /// from the ground is free: the runner still counts as grounded in that frame, so the count starts over.
    /// </summary>
    [Theory]
    [InlineData("BuyBack", 6, 3)]
    [InlineData("Normal", 15, 8)]
    [InlineData("Normal", 25, 10)]
    public void Jumps_ByLevel_DoubleJumpThenFlyChargesThenWings(string comeBack, int level, int lifts)
    {
        Begin(comeBack, level);
        int lifted = 0;
        for (int i = 0; i < 10; i++)
        {
            Play.Run("key W");
            // A press only counts as a lift when the rising speed right after it equals one of the
            // three jump forces. The five-frame wait between presses lets each press land in a
            // separate frame.
            if (Runner.moveVector.y is 5 or 11 or 13) lifted++;
            Play.Run("wait 5");
        }
        Assert.Equal(lifts, lifted);
        // At level 15 the wing charge has been used up by the presses, so the spent indicator
        // shows and the ready one does not.
        if (level == 15) Assert.True(Shown("WingsSpent") && !Shown("WingsReady"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Theory]
    [InlineData("BuyBack", 2, "200")]
    [InlineData("BuyBack", 12, "1200")]
    [InlineData("BuyBack", 29, "2900")]
    [InlineData("Normal", 30, "0")]
    public void BuybackPrice_Is100ALevel_Below30(string comeBack, int level, string price)
    {
        Begin(comeBack, level);
        // Writing "0" first means the assertion sees only what buybackPrices writes. At level 30
        // the expected text is still "0", so no price is written there, while level 12 gives 12 ×
        // 100 = "1200".
        Manager.comebackPrice.text = "0";
        Manager.buybackPrices();
        Assert.Equal(price, Manager.comebackPrice.text);
    }

    [Theory]
    [InlineData("Normal", 4, 1, 0, 10)]
    [InlineData("Normal", 5, 5, 115, 200)]
    [InlineData("Normal", 17, 15, 2265, 2625)]
    [InlineData("Normal", 30, 30, 8565, 9065)]
    [InlineData("BuyBack", 9, 9, 465, 645)]
    [InlineData("BuyBack", 12, 12, 1185, 1545)]
    [InlineData("BuyBack", 10, 1, 0, 10)]
    public void Start_AtCheckpointOrBuyBackLevel(string comeBack, int saved, int level, float distance, float next)
    {
        Begin(comeBack, saved);
        // A Normal start falls back to the last checkpoint at or below the saved level: saved 4
        // gives level 1 with the next threshold at 10, and saved 17 gives 15 with the next at
        // 2625. A BuyBack start keeps the saved level, except in the row where saved 10 starts at
        // 1.
        Assert.Equal((level, next), (Manager.dificultLevel, Manager.distanceToNextLevel));
        // The tolerance is 0.2 × level, so a start at level 15 may read anywhere from 2265 up to
        // 2268.
        Assert.InRange(Manager.countDistance, distance, distance + 0.2f * level);
        // A single spell is present exactly when the start level is 10 or higher.
        Assert.Equal(level >= 10, Runner.haveSpell.Count == 1);
    }

    [Theory]
    [InlineData("Normal", 5, 4)]
    [InlineData("Normal", 10, 2)]
    [InlineData("Normal", 15, 1)]
    [InlineData("Normal", 20, 3)]
    [InlineData("Normal", 25, 5)]
    [InlineData("Normal", 30, 6)]
    public void Theme_ColoursFollowTheCheckpoint(string comeBack, int level, int look)
    {
        Begin(comeBack, level);
        var colors = Manager.GetComponent<theme>();
        // The index into the theme arrays comes from the row and does not follow level order; for
        // example, 15 uses look 1 and 5 uses look 4.
        Assert.Equal(colors.camColor[look], Camera.main.backgroundColor);
        Assert.Equal(colors.fogColor[look], RenderSettings.fogColor);
    }

    [Theory]
    [InlineData("Normal", 5, false)]
    [InlineData("Normal", 25, false)]
    [InlineData("BuyBack", 6, true)]
    [InlineData("BuyBack", 26, true)]
    public void Death_OffersTheComeback_ButOnCheckpoints(string comeBack, int level, bool offered)
    {
        Begin(comeBack, level);
        // The death is forced by setting the flag directly, and 80 frames are then allowed for the
        // end screen to appear.
        Runner.died = true;
        Play.Run("wait 80");
        // Exactly one of the two panels shows: the Comeback panel in BuyBack sessions, and
        // GameOver in Normal (checkpoint) sessions.
        Assert.Equal((offered, !offered), (Shown("Comeback"), Shown("GameOver")));
        Assert.Equal(0, Host.Exceptions);
    }

    /// <summary>
    /// RestartLevel counts restarts: the 3rd and 7th show an ad and count again when it ends; from the 11th the
    /// rewarded ad plays and the count starts over. A restart at or past FIRST_LEVEL makes that level the checkpoint.
    /// </summary>
    [Theory]
    [InlineData(1, 0, 2, 0, 3)]
    [InlineData(2, 1, 4, 0, 3)]
    [InlineData(6, 1, 8, 0, 3)]
    [InlineData(10, 1, 1, 0, 3)]
    [InlineData(14, 1, 1, 0, 3)]
    [InlineData(1, 0, 2, 12, 12)]
    public void Restart_CountsAds_AndKeepsTheCheckpoint(int restarts, int ads, int counted, int firstLevel, int checkpoint)
    {
        Play.Fresh();
        PlayerPrefs.SetInt("SetRestartAds", restarts);
        PlayerPrefs.SetString("COME_BACK", "BuyBack");
        PlayerPrefs.SetInt("CURRENT_LEVEL", 3);
        PlayerPrefs.SetInt("FIRST_LEVEL", firstLevel);
        Play.Start("GamePlay");
        Play.Run("wait 1");
        var first = GameObject.Find("GameManager").GetComponent<GameManager>();
        // The number of ads shown so far is read first, because only the ads played by this single
        // restart are compared.
        int shown = Advertisement.shown;
        Host.Run(first.RestartLevel);
        Play.Run("wait 3");
        Assert.Equal(ads, Advertisement.shown - shown);
        // The count is stored plus one, and an ad adds one more when it ends. So 2 becomes 3,
        // shows an ad, and ends at 4; 6 becomes 8 the same way; and 10 or 14 reach the rewarded ad
        // and start over at 1.
        Assert.Equal(counted, PlayerPrefs.GetInt("SetRestartAds"));
        // COME_BACK always turns to Normal. With FIRST_LEVEL 0, the current level 3 is at or past
        // it and becomes the checkpoint. With 12, level 3 falls short, so 12 stays.
        Assert.Equal(("Normal", checkpoint), (PlayerPrefs.GetString("COME_BACK"), PlayerPrefs.GetInt("FIRST_LEVEL")));
        // The restart reloads the scene, so the GameManager found afterwards is a different
        // instance from the one that was called.
        Assert.NotSame(first, GameObject.Find("GameManager").GetComponent<GameManager>());
        Assert.Equal(0, Host.Exceptions);
    }
}
