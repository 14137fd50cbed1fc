/*
 * Walks the tutorial scene end to end: time scale stays 0 until yesTutorial is clicked,
 * zeusUltimate halves it until the player passes z 71, and the player's death shows TutorialDone
 * and moves PlayTutorial from 0 to 2.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void FrozenUntilYes_UltimateZoneSlowsTime_DeathMarksTheTutorialDone()
    {
        Play.Fresh();
        Play.Start("Tutorial");
        var player = GameObject.Find("Player");
        Play.Run("wait 2");
        // Read after the first wait, so the later equality shows no movement during the long wait.
        float z = player.transform.position.z;
        Play.Run("wait 30");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(z, player.transform.position.z);
        Assert.Null(GameObject.Find("zeusUltimate"));

        Play.Run("click yesTutorial");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("StartTutorial"));
        Assert.True(Play.Until(() => GameObject.Find("zeusUltimate") != null, 600));
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(Play.Until(() => player.transform.position.z > 71, 600));
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("jumpeffect", Host.Logs);

        Assert.Equal(0, PlayerPrefs.GetInt("PlayTutorial"));
        Assert.True(Play.Until(() => GameObject.Find("TutorialDone") != null, 1200));
        Assert.True(player.GetComponent<PlayerMotor>().died);
        Assert.Equal(2, PlayerPrefs.GetInt("PlayTutorial"));

        Play.Run("click MenuGame", "wait 2");
        Assert.Equal("GameMenu", Host.ActiveScene);
        Assert.True(GameObject.Find("OpenFirstLevel").GetComponent<UnityEngine.UI.Button>().enabled);
        Assert.Equal(0, Host.Exceptions);
    }
}
