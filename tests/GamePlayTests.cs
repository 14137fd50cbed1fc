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
        FindScene();
        Play.Run("wait 1");
    }

    internal static void FindScene()
    {
        Manager = GameObject.Find("GameManager").GetComponent<GameManager>();
        Runner = GameObject.Find("Player").GetComponent<PlayerMotor>();
    }

    internal static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;
    internal static bool Shown(string name) => GameObject.Find(name) != null;
    internal static bool PointShown(string text) => Host.ActiveObjects().Any(g => g.name == "PointText" && g.GetComponent<TMP_Text>().text == text);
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
        // Left alone, the runner meets the giant's body.
        Assert.True(Play.Until(() => Runner.died, 900));
        Assert.InRange(Gap("Giant"), -1.5f, 1.5f);

        Begin();
        CloseCard();
        Play.Until(() => Gap("Giant") < 60, 60);
        var giant = GameObject.Find("Giant(Clone)");
        // The flying jump onto its head kills it.
        Assert.True(Survive(() => giant == null, 900));
        Assert.False(Runner.died);
        Assert.True(PointShown("+2"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void G5_Traps()
    {
        // The runner hops what it meets until a spike is near, then runs into it.
        Begin("BuyBack", 3);
        Survive(() => Gap("Spike") < 6 && Gap("Giant") > 30 && Grounded, 2000);
        Assert.True(Play.Until(() => Runner.died, 60));
        Assert.InRange(Gap("Spike"), -1, 1);

        // Left alone from checkpoint 30, it falls into a pit: time slows, then it dies.
        Begin("Normal", 30);
        Assert.True(Play.Until(() => Time.timeScale == 0.3f, 900));
        Assert.False(Runner.died);
        Assert.True(Play.Until(() => Runner.died, 60));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void G6_FlyingSwords()
    {
        Begin("Normal", 5);
        Assert.True(Survive(() => Gap("FlyingSword") < 100, 1500));
        Assert.Contains(Children(GameObject.FindWithTag("GamePlay").transform), t => t.name == "RedTarget(Clone)");
        Assert.EndsWith("m", Badge("NotifEnemies", "BirdIcon").Find("Distance").GetComponent<TMP_Text>().text);
        Survive(() => Runner.died, 600);
        Assert.True(Runner.died);
        Assert.True(Shown("Spark(Clone)"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void G7_BlackClouds()
    {
        Begin("Normal", 20);
        Assert.True(Survive(() => Runner.attackFly, 900));
        Play.Run("wait 1");
        Assert.True(Shown("StormCloudEffect"));
        Assert.Equal(13 - 6, Runner.speed);
        Assert.Equal("1x", Text("CloudCount"));
        Assert.Equal("Black Cloud", Badge("NotifSpell", "CloudIcon").name);
        Survive(() => !Shown("StormCloudEffect"), 400);
        Assert.True(PointShown("-1"));
        Assert.False(Runner.attackFly);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void G8_HazardCards()
    {
        Begin();
        Assert.True(Play.Until(() => Shown("closeNotifDesc"), 600));
        Assert.Equal("GIANT", Text("CardTitle"));
        Assert.Equal(0.05f, Time.timeScale);
        Assert.True(Manager.countPaused);
        // The OK button works from 0.1 s of slowed time on. Kept open for 70 s, the card lets the bird timer
        // catch up, so that the first bird wave still comes during level 4.
        Survive(() => false, 4200);
        Play.Run("click closeNotifDesc");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Manager.countPaused);
        Assert.True(Survive(() => Shown("closeNotifDesc") && Text("CardTitle") == "FLYING SWORD", 3000));
        Assert.Equal(4, Manager.dificultLevel);

        Begin("Normal", 10);
        Assert.True(Survive(() => Shown("closeNotifDesc"), 900));
        Assert.Equal("BLACK CLOUD", Text("CardTitle"));
        Assert.True(Shown("CloudIcon"));
        Play.Run("wait 130", "click closeNotifDesc");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Host.Exceptions);
    }

    [Theory]
    [InlineData("Normal", 20, "Shield")]
    [InlineData("BuyBack", 6, "Boot")]
    [InlineData("BuyBack", 6, "Wings")]
    [InlineData("Normal", 10, "Thunder")]
    public void G9_PowerUps(string comeBack, int level, string item)
    {
        Begin(comeBack, level);
        Func<bool> on = item switch
        {
            "Shield" => () => Runner.shieldActive,
            "Boot" => () => Runner.SSActive,
            "Wings" => () => Runner.FlySkillItem,
            _ => () => Shown("ThunderPickup(Clone)"),
        };
        float charge = 0;
        Assert.True(Survive(() => on() || (charge = Runner.coolDownUltimate) < 0, 1500));
        if (item == "Thunder")
        {
            Assert.Equal(charge + 0.1f + 0.001f, Runner.coolDownUltimate, 4);
            Assert.InRange(Source("ThunderPickup(Clone)").pitch, 0.8f, 1.5f);
            return;
        }
        Play.Run("wait 1");
        var badge = Badge("NotifSpell", item + "Icon");
        Assert.Equal(item, badge.name);
        if (item == "Boot") Assert.Equal(Runner.currentSpeed + 7, Runner.speed);
        if (item == "Wings")
            for (int i = 0; i < 6; i++)
            {
                Play.Until(() => Runner.moveVector.y < 0, 60);
                Play.Run("key W");
                Assert.True(Runner.moveVector.y > 4);
            }
        Play.Run("wait 60");
        Assert.InRange(badge.Find("Countdown").GetComponent<Image>().fillAmount, 0.1f, 0.85f);
        if (item == "Shield")
        {
            Assert.True(Shown("Shield"));
            // Left alone, the runner meets the next spike; the shield breaks it first (spikes stay where they stand).
            var spike = Host.ActiveObjects().Where(g => g.name == "Spike(Clone)" && g.transform.position.z > Z).OrderBy(g => g.transform.position.z).First();
            Assert.True(Play.Until(() => spike == null, 120));
            Assert.False(Runner.died);
        }
        Assert.True(Survive(() => !on(), 300));
        Assert.True(badge == null);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void G10_Ultimate()
    {
        Begin();
        CloseCard();
        Assert.True(Survive(() => Runner.coolDownUltimate >= 1, 1200));
        Play.Run("wait 1");
        Assert.True(Shown("UltimateReady") && Shown("UltimateCharged"));
        Assert.Equal(1, GameObject.Find("zeusUltimate").GetComponent<Image>().color.a);
        var struck = GameObject.FindWithTag("Enemy");
        int coins = Manager.countCoin;
        Play.Run("key Space");
        Assert.True(Shown("ThunderSound(Clone)"));
        Assert.Equal(0, Runner.coolDownUltimate);
        Assert.True(Play.Until(() => Time.timeScale == 0.5f, 20));
        Assert.True(struck == null);
        Assert.True(Manager.countCoin > coins);
        Assert.True(Shown("ThunderStrike(Clone)"));
        Assert.True(Play.Until(() => Time.timeScale == 1, 30));
        Assert.False(Shown("UltimateReady"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void G11_Skills()
    {
        Begin("BuyBack", 9);
        Assert.True(Survive(() => Shown("closeNotif"), 900));
        Assert.Equal(10, Manager.dificultLevel);
        Assert.Equal("Magic Boot Activated!", Text("SkillTitle"));
        Assert.True(Shown("BootSkill") && !Shown("WingsSkill"));
        Assert.Equal(0, Time.timeScale);
        float distance = Manager.countDistance;
        Play.Run("wait 30");
        Assert.Equal(distance, Manager.countDistance);
        Play.Run("click closeNotif");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("SkillActivated"));
        var wings = Badge("NotifSpell", "WingsIcon");
        Assert.Equal("Wings", wings.name);
        Assert.Equal("5x", Text("FlyCount"));

        Begin("BuyBack", 19);
        Assert.True(Survive(() => Shown("closeNotif"), 900));
        Assert.Equal("Wings Activated!", Text("SkillTitle"));
        Assert.True(Shown("WingsSkill") && !Shown("BootSkill"));
        Play.Run("click closeNotif");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void G12_Pause()
    {
        Begin();
        var effects = Manager.audioEffect;
        Play.Run("click pauseGame");
        float distance = Manager.countDistance, z = Z;
        Play.Run("wait 30");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal((distance, z), (Manager.countDistance, Z));
        Assert.True(Shown("ResumeIcon") && !Shown("PauseIcon"));
        Assert.True(effects.GetFloat("volumeEffect", out float volume) && volume == -50);
        Play.Run("click pauseGame", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Z > z);
        Assert.True(Shown("PauseIcon") && !Shown("ResumeIcon"));
        Assert.True(effects.GetFloat("volumeEffect", out volume) && volume == 0);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void G13_DeathAndGameOver()
    {
        Begin();
        CloseCard();
        Assert.True(Play.Until(() => Runner.died, 900));
        Play.Run("wait 2");
        Assert.False(Runner.gameObject.activeSelf || Shown("GamePlay"));
        Assert.True(Shown("DeadEffect1(Clone)") && Shown("DeadEffect2(Clone)"));
        Assert.NotEqual(0, Camera.main.transform.position.x);
        Assert.Equal("GameOverMusic", Source("MusicTheme").clip.name);
        Assert.True(Source("MusicTheme").isPlaying);
        Play.Run("wait 70");
        Assert.True(GameObject.Find("Fade").GetComponent<Animator>().GetBool("FadeIn"));
        Assert.Equal("4", Text("ComebackCountdown"));
        Assert.True(Play.Until(() => Shown("GameOver"), 300));
        Assert.False(Shown("Comeback"));
        int coins = Manager.countCoin, distance = (int)Manager.countDistance;
        string shown = Play.Run("show");
        Assert.Contains("LastDistance: " + Manager.countDistance.ToString("0") + "m", shown);
        Assert.Contains("LastHelmets: " + coins, shown);
        Assert.Contains("LevelGameOver: LEVEL 3", shown);
        Assert.Contains("NewBest: NEW BEST!", shown);
        Assert.Equal((coins, 3, distance), (PlayerPrefs.GetInt("COINS"), PlayerPrefs.GetInt("LAST_LEVEL"), PlayerPrefs.GetInt("BEST_DISTANCE")));
        Assert.Equal(0, Host.Exceptions);
    }

    /// <summary>Left alone, the fresh run dies on level 3 (a giant) and offers the comeback.</summary>
    static void DieOnLevel3(int coins = 0)
    {
        Begin(coins: coins);
        CloseCard();
        Assert.True(Play.Until(() => Shown("Comeback"), 1000));
        Assert.Equal(3, Manager.dificultLevel);
    }

    [Fact]
    public void G14_Comeback()
    {
        DieOnLevel3(coins: 1000);
        Assert.Equal("300", Text("ComebackPrice"));
        int saved = PlayerPrefs.GetInt("COINS");
        Play.Run("click ComeBack");
        FindScene();
        Assert.Equal(saved - 300, PlayerPrefs.GetInt("COINS"));
        Play.Run("wait 1");
        Assert.Equal(3, Manager.dificultLevel);
        Assert.Equal(35 + 0.15f, Manager.countDistance, 3);

        DieOnLevel3();
        Play.Run("click ComeBack");
        Assert.True(Shown("NotEnough"));
        Assert.Equal("Helmet not enough!", Text("NotEnoughTitle"));
        Assert.Equal("Your helmet is " + PlayerPrefs.GetInt("COINS") + ", you need 300 helmet for comeback. ", Text("NotEnoughText"));
        string countdown = Text("ComebackCountdown");
        Play.Run("wait 400");
        Assert.Equal(countdown, Text("ComebackCountdown"));
        Play.Run("click closePricesNotEnough");
        Assert.False(Shown("NotEnough"));
        Assert.True(Play.Until(() => Shown("GameOver"), 400));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void G15_ComebackWithAd()
    {
        DieOnLevel3();
        int shown = UnityEngine.Advertisements.Advertisement.shown;
        Play.Run("click ShowAdReward", "wait 1");
        Assert.Equal(shown + 1, UnityEngine.Advertisements.Advertisement.shown);
        FindScene();
        Assert.Equal((3, "BuyBack"), (Manager.dificultLevel, PlayerPrefs.GetString("COME_BACK")));
        Assert.False(Runner.died);

        DieOnLevel3();
        UnityEngine.Advertisements.Advertisement.result = UnityEngine.Advertisements.ShowResult.Skipped;
        Play.Run("click ShowAdReward", "wait 1");
        Assert.True(Runner.died);
        Assert.True(Play.Until(() => Shown("GameOver"), 400));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void G16_Restart()
    {
        DieOnLevel3();
        Assert.True(Play.Until(() => Shown("GameOver"), 400));
        Play.Run("click RestartLevel");
        FindScene();
        Assert.Equal((1, "Normal", 3), (PlayerPrefs.GetInt("SetRestartAds"), PlayerPrefs.GetString("COME_BACK"), PlayerPrefs.GetInt("FIRST_LEVEL")));
        Play.Run("wait 1");
        Assert.Equal(1, Manager.dificultLevel);
        Assert.False(Shown("GameOver"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void G17_End()
    {
        Begin("Normal", 30);
        Assert.True(Survive(() => Runner.endGamePlayer, 1500));
        Assert.True(Shown("GroundLast(Clone)"));
        Play.Run("wait 1");
        Assert.Equal(0.2f, Time.timeScale);
        Assert.True(Play.Until(() => Shown("EndPanel"), 900));
        Assert.True(Runner.transform.position.y <= -7);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("EndTitle: THE END", Play.Run("show"));
        Play.Run("click endPanelHide");
        Assert.Equal("EndGame", Host.ActiveScene);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Host.Exceptions);
    }
}
