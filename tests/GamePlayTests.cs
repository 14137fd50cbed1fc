using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The run, played on the GamePlay scene as the start builds it.</summary>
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
    /// Plays on until the condition or the frames run out, as a player would: each frame it looks 100 frames ahead
    /// (Ahead) and presses W only when running on without a press, or with one or two later presses, would meet a
    /// spike, a pit, a flying sword (unless birds is off) or a giant's body; a shield lets it run into all but pits.
    /// With stomp, passing over a giant counts only when the flying jump kills it.
    /// </summary>
    internal static bool Survive(Func<bool> until, int frames, bool stomp = false, bool birds = true)
    {
        var heavy = false;
        var last = new Dictionary<GameObject, float>();
        for (int i = 0; i < frames && !until() && !Runner.died; i++)
        {
            var ahead = new Ahead(last, stomp, birds);
            heavy &= Runner.currentJump != 0;
            var now = new Body
            {
                y = Runner.transform.position.y, vy = Runner.moveVector.y, force = Runner.jumpForce,
                jumps = Runner.currentJump, heavy = heavy, shot = Runner.shotGiant,
            };
            int run = ahead.Lasts(now, false, 2);
            Play.Run(run < Ahead.Horizon && ahead.Lasts(now, true, 2) > run ? "key W" : "wait 1");
            heavy |= ahead.Level9 && Runner.transform.position.y > 5 && Runner.currentJump == 2;
        }
        return until();
    }

    /// <summary>The runner's height and jump state, as PlayerMotor keeps them.</summary>
    internal struct Body
    {
        public float z, y, vy, force;
        public int jumps, killed;
        public bool heavy, shot;
    }

    /// <summary>
    /// What lies ahead of the runner (spikes and pit gaps stand, giants walk at it) and how it jumps on this level, by
    /// PlayerMotor's rules: two jumps of 11 then one of 13 up to level 9 (or in a cloud), then fall four times as fast
    /// above 5; up to max_jump jumps on 10-19, of force 5 from the third on; any number on 20-30 or with wings.
    /// </summary>
    internal sealed class Ahead
    {
        public const int Horizon = 100;
        readonly List<float> spikes = new(), pits = new(), giants = new(), walks = new();
        readonly List<(float z, float y, float speed)> swords = new();
        readonly float[] speeds = new float[Horizon + 1];
        // Frames of game time: under slowed time the player still looks a game-time second and more ahead.
        readonly float dt = 1f / 60, baseForce = Runner.currentJumpforce, shield = Runner.shieldActive ? Runner.timeShield : 0;
        readonly int most = Runner.max_jump;
        readonly bool stomp, two, charges, free;
        public readonly bool Level9;

        public Ahead(Dictionary<GameObject, float> last, bool stomp, bool birds)
        {
            this.stomp = stomp;
            int level = Manager.dificultLevel;
            // The speed: a power's or a cloud's until its time is up, then the level's, which rises at the level-up.
            float perFrame = Manager.pos * level / 200, left = Runner.attackFly ? Runner.getFlyTimer
                : Runner.SSActive ? Runner.superSpeedTimer : Runner.FlySkillItem ? Runner.itemFlyTimer : 0;
            int up = Manager.countPaused || perFrame <= 0 ? int.MaxValue : (int)Math.Ceiling((Manager.distanceToNextLevel - Manager.countDistance) / perFrame);
            for (int t = 0; t <= Horizon; t++)
                speeds[t] = (t + 1) * dt <= left ? Runner.speed : Math.Min(8 + (level + (t >= up ? 1 : 0) - 1) / 2, 13);
            two = level <= 9 || level >= 31 || Runner.attackFly;
            charges = level >= 10 && level <= 19 && !Runner.attackFly;
            free = (level >= 20 && level <= 30 || Runner.FlySkillItem) && !Runner.attackFly;
            Level9 = level <= 9 && !Runner.FlySkillItem;
            foreach (var g in Host.ActiveObjects().Where(g => g.transform.parent == null))
            {
                float d = g.transform.position.z - Z;
                if (d < -3 || d > 60) continue;
                if (g.name == "Spike(Clone)") spikes.Add(d);
                else if (g.name == "GroundPit(Clone)") pits.Add(d - 3);
                else if (g.name == "Giant(Clone)")
                {
                    giants.Add(d);
                    walks.Add(last.TryGetValue(g, out var before) && Time.deltaTime > 0 ? (before - g.transform.position.z) / Time.deltaTime : 3);
                    last[g] = g.transform.position.z;
                }
                else if (birds && g.name == "FlyingSword(Clone)") swords.Add((d, g.transform.position.y, g.GetComponent<BirdMotor>().speed));
            }
        }

        /// <summary>
        /// The frame (of Horizon) up to which the body lasts from frame t, pressing or not now, with at best up to that
        /// many more presses later.
        /// </summary>
        public int Lasts(Body b, bool press, int more, int t = 0)
        {
            if (!Step(ref b, press, t++)) return t - 1;
            var start = b;
            int from = t;
            while (t < Horizon && Step(ref b, false, t)) t++;
            if (t == Horizon || more == 0) return t;
            int best = t, u = from;
            for (int k = from + 2; k < Horizon && best < Horizon; k += 3)
            {
                while (u < k && Step(ref start, false, u)) u++;
                if (u < k) break;
                best = Math.Max(best, Lasts(start, true, more - 1, k));
            }
            return best;
        }

        /// <summary>One frame of PlayerMotor.Update with the press, then the hazards; false when the runner dies.</summary>
        bool Step(ref Body b, bool press, int t)
        {
            b.vy -= 9.81f * (b.heavy ? 4 : 2) * dt;
            float before = b.y;
            b.y += b.vy * dt;
            float z = b.z += speeds[t] * dt;
            bool grounded = b.vy <= 0 && before >= -0.05f && b.y <= 0 && !pits.Any(p => z >= p + 0.5f && z <= p + 5.5f);
            if (grounded) b.y = 0;
            // PlayerMotor.Jump's three blocks, each for its levels.
            if (press && two && b.jumps < 2)
            {
                b.jumps++;
                b.vy = b.force;
            }
            if (press && charges)
            {
                if (b.jumps < most)
                {
                    b.jumps++;
                    b.vy = b.force;
                }
                if (b.jumps >= 2) b.force = 5;
            }
            if (press && free)
            {
                b.vy = b.force;
                b.jumps++;
                if (b.jumps >= 2)
                {
                    b.force = 5;
                    b.jumps = 2;
                }
            }
            if (grounded)
            {
                b.jumps = 0;
                b.force = baseForce;
                b.heavy = false;
            }
            if (Level9)
            {
                b.heavy |= b.y > 5 && b.jumps == 2;
                b.force = b.jumps == 1 ? 13 : 11;
            }
            if (b.vy > 0 && b.jumps == 1) b.shot = false;
            if (b.vy > 0 && b.jumps == 2) b.shot = true;
            // The shield breaks what it meets, but for the ground that is not there.
            if (b.y < -0.3f) return false;
            if ((t + 1) * dt < shield) return true;
            if (b.y < 1 && spikes.Any(s => Math.Abs(z - s) < 1)) return false;
            foreach (var (at, height, speed) in swords)
                if (Math.Abs(z - at + speed * dt * (t + 1)) < 1.5f && Math.Abs(b.y - height) < 1.75f) return false;
            for (int i = 0; i < giants.Count; i++)
            {
                if ((b.killed & 1 << i) != 0 || Math.Abs(z - giants[i] + walks[i] * dt * (t + 1)) >= 1.5f) continue;
                if (b.y < 3.5f || stomp && !b.shot) return false;
                if (b.shot) b.killed |= 1 << i;
            }
            return true;
        }
    }

    [Fact]
    public void RunAndLevels()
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

        // On level 11 the camera takes the wider fly view and keeps its place behind the runner.
        Begin("BuyBack", 11);
        Play.Run("wait 120");
        Assert.Equal(38, Camera.main.fieldOfView);
        Assert.InRange(Camera.main.transform.position.z, Z - 8, Z);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void JumpAndFly()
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
    public void Soldiers()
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
    public void Giants()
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
        Assert.True(Survive(() => giant == null, 900, stomp: true));
        Assert.False(Runner.died);
        Assert.True(PointShown("+2"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void Traps()
    {
        // The runner hops what it meets until a spike is near, with no giant before it, then runs into it.
        Begin("BuyBack", 16);
        Survive(() => Gap("Spike") < 6 && Gap("Giant") > Gap("Spike") + 3 && Grounded, 2000);
        Assert.True(Play.Until(() => Runner.died, 60));
        Assert.InRange(Gap("Spike"), -1, 1);

        // Left alone from checkpoint 30, it falls into a pit: time slows, then it dies.
        Begin("Normal", 30);
        Assert.True(Play.Until(() => Time.timeScale == 0.3f, 900));
        Assert.False(Runner.died);
        Assert.True(Play.Until(() => Runner.died, 60));
        Assert.Equal(1, Time.timeScale);

        // Every wave of 10 to 14 spikes starts at the spike line, 41 ahead, however many came before.
        Begin("Normal", 20);
        WavesStartAtTheirLine("Spike(Clone)", 41);
        Assert.Equal(0, Host.Exceptions);
    }

    /// <summary>Plays on through two new waves of the hazard so named, each of which must start at its line ahead.</summary>
    static void WavesStartAtTheirLine(string name, float line)
    {
        var seen = Host.ActiveObjects().Where(g => g.name == name).ToList();
        for (int wave = 0; wave < 2; wave++)
        {
            System.Collections.Generic.List<GameObject> fresh = null;
            Assert.True(Survive(() => (fresh = Host.ActiveObjects().Where(g => g.name == name && !seen.Contains(g)).ToList()).Count > 0, 1200));
            Assert.InRange(fresh.Min(g => g.transform.position.z) - Z, line - 1, line + 1);
            seen.AddRange(fresh);
        }
    }

    [Fact]
    public void FlyingSwords()
    {
        Begin("Normal", 20);
        Assert.True(Survive(() => Gap("FlyingSword") < 100, 1500));
        var marker = Children(GameObject.FindWithTag("GamePlay").transform).First(t => t.name == "RedTarget(Clone)");
        Assert.InRange(marker.position.y, 0, Screen.height);
        Assert.EndsWith("m", Badge("NotifEnemies", "BirdIcon").Find("Distance").GetComponent<TMP_Text>().text);
        Survive(() => Runner.died, 600, birds: false);
        Assert.True(Runner.died);
        Assert.True(Shown("Spark(Clone)"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void BlackClouds()
    {
        Begin("Normal", 20);
        Assert.True(Survive(() => Runner.attackFly, 900));
        Play.Run("wait 1");
        Assert.True(Shown("StormCloudEffect"));
        Assert.Equal(13 - 6, Runner.speed);
        Assert.Equal("1x", Text("CloudCount"));
        Assert.Equal("Black Cloud", Badge("NotifSpell", "CloudIcon").name);
        // Each half second it burns a helmet for each cloud met.
        var burn = Runner.transform.Find("StormCloudEffect").GetComponent<CloudBurnPoint>();
        int met = 0;
        Survive(() => (met = Math.Max(met, burn.cloudCountHit)) > 0 && !Shown("StormCloudEffect"), 400);
        Assert.True(PointShown("-" + met));
        Assert.False(Runner.attackFly);

        // Every wave of clouds starts at the cloud line, 39 ahead, however many came before.
        Begin("Normal", 20);
        WavesStartAtTheirLine("BlackCloud(Clone)", 39);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void HazardCards()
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
    [InlineData("BuyBack", 3, "Boot")]
    [InlineData("BuyBack", 3, "Wings")]
    [InlineData("Normal", 5, "Thunder")]
    public void PowerUps(string comeBack, int level, string item)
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
        Survive(() => false, 60);
        Assert.InRange(badge.Find("Countdown").GetComponent<Image>().fillAmount, 0.1f, 0.85f);
        if (item == "Shield")
        {
            Assert.True(Shown("Shield"));
            // Shielded, the runner runs into the next spike or giant; the shield breaks it first.
            var hazard = Host.ActiveObjects().Where(g => (g.name == "Spike(Clone)" || g.name == "Giant(Clone)") && g.transform.position.z > Z)
                .OrderBy(g => g.transform.position.z).First();
            Assert.True(Survive(() => hazard == null, 200));
            Assert.False(Runner.died);
        }
        Assert.True(Survive(() => !on(), 300));
        Assert.True(badge == null);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void Ultimate()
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
        Assert.Equal(coins + 1, Manager.countCoin);
        Assert.True(Shown("ThunderStrike(Clone)"));
        Assert.True(Play.Until(() => Time.timeScale == 1, 30));
        Assert.False(Shown("UltimateReady"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void Skills()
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
    public void Pause()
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
    public void DeathAndGameOver()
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
    public void Comeback()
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
    public void ComebackWithAd()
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
    public void Restart()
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
    public void End()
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
