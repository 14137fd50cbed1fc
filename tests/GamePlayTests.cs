using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The GamePlay jobs G1 to G17, played on the scene as the start builds it.</summary>
public class GamePlayTests
{
    internal static GameManager Manager;
    internal static PlayerMotor Runner;

    /// <summary>Starts GamePlay on fresh saved data, as the menu would: "Normal" at checkpoint FIRST_LEVEL, "BuyBack" at CURRENT_LEVEL.</summary>
    internal static void Begin(string comeBack = null, int level = 0, int coins = 0)
    {
        Play.Fresh();
        PlayerPrefs.SetInt("COINS", coins);
        if (comeBack != null) PlayerPrefs.SetString("COME_BACK", comeBack);
        PlayerPrefs.SetInt(comeBack == "BuyBack" ? "CURRENT_LEVEL" : "FIRST_LEVEL", level);
        Play.Start("GamePlay");
        Found();
        Play.Run("wait 1");
    }

    internal static void Found()
    {
        Manager = GameObject.Find("GameManager").GetComponent<GameManager>();
        Runner = GameObject.Find("Player").GetComponent<PlayerMotor>();
    }

    internal static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;
    internal static bool Shown(string name) => GameObject.Find(name) != null;
    internal static AudioSource Source(string name) => GameObject.Find(name).GetComponent<AudioSource>();

    /// <summary>The badge in the list (NotifEnemies or NotifSpell) whose child so named is shown.</summary>
    internal static Transform Badge(string list, string icon) => Children(GameObject.Find(list).transform).FirstOrDefault(b => b.Find(icon).gameObject.activeSelf);

    internal static Transform[] Children(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();

    /// <summary>Plays on with the first-sight card closed as soon as its OK button works.</summary>
    internal static void CloseCard()
    {
        Play.Until(() => Shown("closeNotifDesc"), 900);
        Play.Run("wait 130", "click closeNotifDesc");
    }

    internal static float Z => Runner.transform.position.z;

    /// <summary>How far ahead the nearest scene object so named is (its place plus offset); infinity if none.</summary>
    internal static float Gap(string name, float offset = 0)
    {
        var ahead = Host.ActiveObjects().Where(g => g.transform.parent == null && g.name.StartsWith(name))
            .Select(g => g.transform.position.z + offset - Z).Where(d => d > -1).ToList();
        return ahead.Count > 0 ? ahead.Min() : float.PositiveInfinity;
    }

    internal static bool Grounded => Runner.controller.isGrounded;

    /// <summary>
    /// Plays on until the condition or the frames run out, as a player would: hops spikes and pits (again before
    /// landing on one) and double-jumps onto giants' heads, the flying jump in the air just before it meets one.
    /// </summary>
    internal static bool Survive(Func<bool> until, int frames)
    {
        for (int i = 0; i < frames && !until() && !Runner.died; i++)
        {
            float speed = Runner.speed, vy = Runner.moveVector.y, giant = Gap("Giant") - 1.5f;
            float trap = Math.Min(Gap("Spike"), Gap("GroundPit", -3)) - 1.5f;
            bool jump = Grounded ? giant < 0.8f * (speed + 2.5f) || trap < speed / 10
                : giant < 0.15f * (speed + 2.5f) && vy < 12 || vy < -6 && trap < speed * 0.35f;
            Play.Run(jump ? "key W" : "wait 1");
        }
        return until();
    }

    [Fact]
    public void G1_RunAndLevels()
    {
        Begin();
        string shown = Play.Run("wait 300", "show");
        Assert.Equal(2, Manager.dificultLevel);
        Assert.Contains("LevelText: LEVEL 2", shown);
        Assert.Contains("LevelNumber: Level 2", shown);
        Assert.Contains("DistanceText: " + Manager.countDistance.ToString("0") + "m", shown);
        Assert.Contains("GUI: 16.7 ms (60 fps)", shown);
        Assert.Equal(8, Runner.speed);
        Assert.True(Z > 50);
        var tiles = Host.ActiveObjects().Where(g => g.name.StartsWith("Ground")).Select(g => g.transform.position.z).ToList();
        Assert.Equal(5, tiles.Count);
        Assert.InRange(Z, tiles.Min() - 15, tiles.Min() + 15);
        Assert.Equal(35, Camera.main.fieldOfView);
        Assert.InRange(Camera.main.transform.position.z, Z - 8, Z);
        Assert.Equal(Manager.GetComponent<theme>().camColor[0], Camera.main.backgroundColor);
        Assert.Equal("GamePlayMusic", Source("MusicTheme").clip.name);
        Assert.True(Source("MusicTheme").isPlaying && Source("Sounds").isPlaying);
        Assert.Equal("Run", Source("Sounds").clip.name);
        Assert.Equal(2, Source("LevelNotification").plays);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void G2_JumpAndFly()
    {
        Begin();
        foreach (var press in new[] { "key W", "tap JumpButton", "key Space" })
        {
            Play.Run(press);
            Assert.True(Runner.moveVector.y > 10, press);
            Assert.StartsWith("Jump", Source("Sounds").clip.name);
        }
        float rising = Runner.moveVector.y;
        Play.Run("key W");
        Assert.True(Runner.moveVector.y < rising);
        Assert.True(Play.Until(() => Grounded, 200));
        Play.Run("wait 1");
        Assert.Contains(Children(Runner.transform), t => t.name == "LittleJumpDust(Clone)");
        Assert.Contains(Children(Runner.transform), t => t.name == "JumpDust(Clone)");
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void G3_Soldiers()
    {
        Begin();
        Assert.True(Play.Until(() => Manager.countCoin > 0, 600));
        string shown = Play.Run("wait 1", "show");
        Assert.Contains("PointText: +1", shown);
        Assert.Contains("CoinsText: " + Manager.countCoin, shown);
        Assert.True(GameObject.Find("PointKilled").GetComponent<Animator>().GetBool("Play"));
        Assert.True(Source("HitSound(Clone)").isPlaying);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void G4_Giants()
    {
        Begin();
        CloseCard();
        Assert.True(Play.Until(() => Badge("NotifEnemies", "GiantIcon") != null, 60));
        Assert.EndsWith("m", Badge("NotifEnemies", "GiantIcon").Find("Distance").GetComponent<TMP_Text>().text);
        Assert.True(Play.Until(() => Runner.died, 900));
        Assert.InRange(Gap("Giant"), -1.5f, 1.5f);

        Begin();
        CloseCard();
        Play.Until(() => Gap("Giant") < 60, 60);
        var giant = GameObject.Find("Giant(Clone)");
        int coins = Manager.countCoin;
        Assert.True(Survive(() => giant == null, 900));
        Assert.False(Runner.died);
        Assert.Contains(Host.ActiveObjects(), g => g.name == "PointText" && g.GetComponent<TMP_Text>().text == "+2");
        Assert.Equal(0, Host.Exceptions);
    }
}
