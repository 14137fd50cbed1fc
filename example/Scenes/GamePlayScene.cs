/*
 * Builds the running scene in code. BuildRun makes the shared prefabs, the GameManager object with
 * its theme, ad and skill scripts, the runner with its indexed children, the camera, lights, sound
 * objects and canvas panels. It then fills the fields of the manager, skills, theme and runner
 * motor and returns the parts in RunParts. AddGround and AddSpawners use those parts to put the
 * ground manager, hazard spawner and item spawner on the same GameManager object, so BuildRun has
 * to run first.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using Make = Build;

/// <summary>
/// The GamePlay scene: the run (BuildRun: the "GameManager" object, the runner, camera, sounds, UI and panels, which
/// the Tutorial scene reuses), its ground (AddGround) and the spawners of hazards and items (AddSpawners).
/// </summary>
public static class GamePlayScene
{
    /// <summary>What BuildRun made, for a caller that adds to it.</summary>
    public sealed class RunParts
    {
        /// <summary>
        /// Set once by BuildRun; AddGround and AddSpawners read Prefabs, GameManagerObject and
        /// Canvas.
        /// </summary>
        public GameObject GameManagerObject, Player, Camera, Canvas, GamePlayUi, Fade;
        public GameManager Manager;
        public PlayerMotor Motor;
        public GamePlayPrefabs Prefabs;
    }

    public static void Build()
    {
        var run = BuildRun();
        AddGround(run);
        AddSpawners(run);
    }

    public static RunParts BuildRun()
    {
        // Effect sounds use the group, while the manager later receives the mixer itself; the
        // music mixer is reachable only through its group.
        var effectsMixer = new AudioMixer { name = "Effects" };
        var effects = new AudioMixerGroup { name = "Effects", audioMixer = effectsMixer };
        var music = new AudioMixerGroup { name = "Music", audioMixer = new AudioMixer { name = "Music" } };
        // Made first, because the runner, its storm effect and the motor below take its bubble
        // point and effects.
        var prefabs = new GamePlayPrefabs(effects);

        // AddGround and AddSpawners later add GroundManager, EnemySpawn and SpawnItems to this
        // object.
        var managerObject = Make.Obj("GameManager");
        var manager = managerObject.Add<GameManager>();
        var colors = managerObject.Add<theme>();
        var ads = managerObject.Add<AdActive>();
        var skills = managerObject.Add<ActivatedSkills>();

        // The runner stands on the ground's top (y -1) at z 10. Children by index: 0 shield (its trigger reaches
        // hazards before the body does), 3 wings, 4 super speed, 7 ultimate ready; "StormCloudEffect" and "Speed".
        var player = Make.Obj("Player", null, new Vector3(0, 0, 10), "Player");
        player.Add<CharacterController>();
        player.Add<Animator>();
        var motor = player.Add<PlayerMotor>();
        // The order of creation sets the child indexes: Shield 0, StormCloudEffect 1, Speed 2,
        // Wings 3, SuperSpeed 4, Model 5, Shadow 6, UltimateReady 7. Adding or moving a child
        // shifts every index after it.
        var shield = Make.Obj("Shield", player.transform, "Shield");
        shield.Add<Animator>();
        shield.Box(new Vector3(3, 3, 4), trigger: true);
        var storm = Make.Obj("StormCloudEffect", player.transform);
        // The storm's audio source gets no clip here; CloudBurnPoint holds the clip, and the
        // object is fully set up before it is hidden.
        storm.Sound();
        var burn = storm.Add<CloudBurnPoint>();
        burn.bublePoint = prefabs.BublePoint;
        burn.soundClips = new[] { Make.Clip("Storm", 3f) };
        storm.SetActive(false);
        Make.Obj("Speed", player.transform).SetActive(false);
        Make.Obj("Wings", player.transform).Add<Animator>();
        Make.Obj("SuperSpeed", player.transform).SetActive(false);
        Make.Obj("Model", player.transform);
        Make.Obj("Shadow", player.transform);
        Make.Obj("UltimateReady", player.transform).SetActive(false);

        // The camera starts 3 above the runner and 7 lower in z; CameraFollow is given x limits of
        // -2 to 2 and y limits of 1 to 20.
        var camera = Make.Obj("Main Camera", null, new Vector3(0, 3, 3), "MainCamera");
        camera.Add<Camera>();
        var follow = camera.Add<CameraFollow>();
        follow.minX = -2;
        follow.maxX = 2;
        follow.minY = 1;
        follow.maxY = 20;
        camera.Add<CameraShake>();
        // Both lights go to Theme near the end of BuildRun.
        var sun = Make.Obj("Directional Light").Add<Light>();
        var objectLight = Make.Obj("Object Light").Add<Light>();

        var sounds = Make.Obj("Sounds");
        sounds.Sound();
        var soundManager = sounds.Add<SoundManager>();
        // soundsRun holds the run and dead clips, soundJump holds two jump clips, and their output
        // goes through the effects group.
        soundManager.soundsRun = new[] { Make.Clip("Run", 1f), Make.Clip("Dead", 2f) };
        soundManager.soundJump = new[] { Make.Clip("Jump1", 0.4f), Make.Clip("Jump2", 0.4f) };
        soundManager.audioMixerEffect = effects;
        var musicObject = Make.Obj("MusicTheme");
        // Sound() returns the new AudioSource, so the music source loops before MusicTheme is
        // added.
        musicObject.Sound().loop = true;
        var musicTheme = musicObject.Add<MusicTheme>();
        musicTheme.gamePlayMusic = Make.Clip("GamePlayMusic", 120f);
        musicTheme.gameOverMusic = Make.Clip("GameOverMusic", 30f);
        musicTheme.audioMixerMusic = music;
        musicTheme.player = player;
        Make.Obj("FPSDisplay").Add<FPSDisplay>();

        // The run's UI, tagged GamePlay: hidden on death; the birds' red markers go in it.
        var canvas = Make.Obj("Canvas");
        // SceneManagement sits on the canvas and serves the game-over menu button.
        var scenes = canvas.Add<SceneManagement>();
        var ui = Make.Obj("GamePlay", canvas.transform, "GamePlay");
        var distanceText = Make.Text("DistanceText", ui.transform, "0m");
        var coinsText = Make.Text("CoinsText", ui.transform, "0");
        var levelText = Make.Text("LevelText", ui.transform, "LEVEL 1");
        var savedHelmets = Make.Text("SavedHelmets", ui.transform);
        var pause = Make.Obj("Pause", ui.transform);
        Make.Image("PauseIcon", pause.transform);
        // The pause holder shows the pause icon at start while the resume icon waits hidden.
        Make.Image("ResumeIcon", pause.transform).gameObject.SetActive(false);
        Make.Button("pauseGame", pause.transform, manager.pauseGame);
        var jump = Make.Obj("JumpButton", ui.transform);
        jump.Add<Image>();
        var jumpButton = jump.Add<JumpButton>();
        // JumpButton's event is created here, and the runner's Jump is its only listener.
        jumpButton.OnJump = new UnityEvent();
        jumpButton.OnJump.AddListener(motor.Jump);
        // The ultimate button's own image and its UltimateCharged child become the motor's
        // countdown fill and charged marker below.
        var ultimate = Make.Button("zeusUltimate", ui.transform, motor.zeusUltimate);
        var ultimateCharged = Make.Obj("UltimateCharged", ultimate.transform);
        // Two lists, each object named and tagged by its first string, with keys E and S.
        Badges(ui.transform, "NotifEnemies", prefabs.EnemyBadge, "E", "Enemy");
        Badges(ui.transform, "NotifSpell", prefabs.SpellBadge, "S", "Spell");
        Make.Obj("PointKilled", ui.transform).Add<Animator>();
        Make.Obj("distanceGiantText", ui.transform).Add<Animator>();
        // Child 2 shows on checkpoint levels.
        var notification = Make.Obj("LevelNotification", ui.transform);
        notification.Add<Animator>();
        notification.Sound(Make.Clip("LevelUp", 1f));
        Make.Text("LevelUpText", notification.transform, "LEVEL UP");
        var levelNumber = Make.Text("LevelNumber", notification.transform);
        // Made third, so it is child 2; it starts hidden.
        Make.Text("CheckpointText", notification.transform, "CHECKPOINT").gameObject.SetActive(false);

        // The comeback offer: child 3 is the countdown.
        var comeback = Make.Obj("Comeback", canvas.transform);
        Make.Text("ComebackTitle", comeback.transform, "COMEBACK?");
        // The price text is a child of the ComeBack button, which keeps ComebackCountdown at index
        // 3, after the title, the button and the ad button.
        var price = Make.Text("ComebackPrice", Make.Button("ComeBack", comeback.transform, manager.ComeBack).transform);
        Make.Button("ShowAdReward", comeback.transform, ads.ShowAdReward);
        Make.Text("ComebackCountdown", comeback.transform, "5");
        // Like NotEnough below, the offer starts hidden.
        comeback.SetActive(false);

        var notEnough = Make.Obj("NotEnough", canvas.transform);
        var notEnoughTitle = Make.Text("NotEnoughTitle", notEnough.transform);
        var notEnoughText = Make.Text("NotEnoughText", notEnough.transform);
        Make.Button("closePricesNotEnough", notEnough.transform, manager.closePricesNotEnough);
        notEnough.SetActive(false);

        var gameOver = Make.Obj("GameOver", canvas.transform);
        Make.Text("GameOverTitle", gameOver.transform, "GAME OVER");
        var lastDistance = Make.Text("LastDistance", gameOver.transform);
        var lastHelmets = Make.Text("LastHelmets", gameOver.transform);
        var levelGameOver = Make.Text("LevelGameOver", gameOver.transform);
        var newBest = Make.Text("NewBest", gameOver.transform, "NEW BEST!").gameObject;
        Make.Button("RestartLevel", gameOver.transform, manager.RestartLevel);
        Make.Button("MenuGame", gameOver.transform, scenes.MenuGame);

        // The skill pop-up: child 1 holds the boot (0) and wings (1) icons.
        var skill = Make.Obj("SkillActivated", canvas.transform);
        var skillTitle = Make.Text("SkillTitle", skill.transform);
        var skillIcons = Make.Obj("SkillIcons", skill.transform);
        Make.Image("BootSkill", skillIcons.transform);
        Make.Image("WingsSkill", skillIcons.transform);
        var skillText = Make.Text("SkillText", skill.transform);
        Make.Button("closeNotif", skill.transform, skills.closeNotif);

        var end = Make.Obj("EndPanel", canvas.transform, "CheckpointPanel");
        end.Add<Animator>();
        Make.Text("EndTitle", end.transform, "THE END");
        Make.Button("endPanelHide", end.transform, manager.endPanelHide);

        // Fade is the last canvas child made here, so it draws over the panels before it; the
        // manager and the skill pop-up share it.
        var fade = Make.Image("Fade", canvas.transform).gameObject;
        fade.Add<Animator>();

        // Some fields point at texts with other names: lastCoinsText gets LastHelmets,
        // testCurrentLVL gets SavedHelmets, and level gets the notification's LevelNumber text.
        manager.coins = coinsText;
        manager.distanceText = distanceText;
        manager.levelText = levelText;
        manager.distanceToNextLevel = 10;
        manager.deadEffectPlayer_1 = prefabs.DeadEffect1;
        manager.deadEffectPlayer_2 = prefabs.DeadEffect2;
        manager.gameOverUI = gameOver;
        manager.lastDistanceText = lastDistance;
        manager.lastCoinsText = lastHelmets;
        manager.mainCamera = camera;
        manager.ComebackSection = comeback;
        manager.testCurrentLVL = savedHelmets;
        manager.comebackPrice = price;
        manager.notEnoughSection = notEnough;
        manager.notEnoughText = notEnoughText;
        manager.notEnoughTextTitle = notEnoughTitle;
        manager.level = levelNumber;
        // The manager gets the effects mixer, while the sound manager got its group.
        manager.audioEffect = effectsMixer;
        manager.fadeBackground = fade;
        manager.gamePlayUi = ui;
        manager.newBestUI = newBest;
        manager.levelGameOverUI = levelGameOver;

        skills.notificationWingsActivated = skill;
        skills.Title = skillTitle;
        skills.Description = skillText;
        skills.fadeBackground = fade;

        Theme(colors, sun, objectLight);

        // The motor gets the four dust prefabs and the thunder, sound, light and bubble prefabs
        // from GamePlayPrefabs; the durations and speeds are plain numbers whose units the motor
        // decides.
        motor.jumpEffect = prefabs.JumpDust;
        motor.litleJumpEffect = prefabs.LittleJumpDust;
        motor.runEffect = prefabs.RunDust;
        motor.superRunEffect = prefabs.SuperRunDust;
        motor.durationShield = 5;
        motor.shieldEffect = prefabs.ShieldEffect;
        motor.superSpeed = 7;
        motor.superSpeedDuration = 5;
        motor.attackDuration = 5;
        motor.decreaseSpeed = -6;
        motor.autoFillUltimate = true;
        motor.countDownUltimateUI = ultimate.GetComponent<Image>();
        motor.countDownUltimateUIAnim = ultimateCharged;
        motor.thunderEffect = prefabs.ThunderStrike;
        motor.soundThunder = prefabs.ThunderSound;
        motor.lightUltimate = prefabs.UltimateLight;
        motor.bublePoint = prefabs.BublePoint;

        // Returns the objects and scripts that the additions and other callers read; the panels
        // stay reachable through the fields set above.
        return new RunParts
        {
            GameManagerObject = managerObject, Player = player, Camera = camera, Canvas = canvas, GamePlayUi = ui, Fade = fade,
            Manager = manager, Motor = motor, Prefabs = prefabs,
        };
    }

    /// <summary>Tiles of 30, five on screen, safe zone 15; pits only in the hard pool (level 10 on).</summary>
    public static void AddGround(RunParts run)
    {
        // The easy and medium pools hold only plain ground, and the hard pool mixes in the pit
        // tile. Five tiles of 30 make 150 along z, and safeZone 15 is half a tile, which matches
        // the prefab geometry.
        var prefabs = run.Prefabs;
        var ground = run.GameManagerObject.Add<GroundManager>();
        ground.groundPrefabsEasy = new[] { prefabs.Ground };
        ground.groundPrefabsMedium = new[] { prefabs.Ground };
        ground.groundPrefabs = new[] { prefabs.Ground, prefabs.GroundPit };
        ground.groundLastPrefabs = prefabs.GroundLast;
        ground.tileLength = 30;
        ground.amnTilesOnScreen = 5;
        ground.safeZone = 15;
    }

    public static void AddSpawners(RunParts run)
    {
        var prefabs = run.Prefabs;
        var spawn = run.GameManagerObject.Add<EnemySpawn>();
        spawn.enemy = prefabs.Soldier;
        spawn.giantEnemy = prefabs.Giant;
        spawn.spikeToSpawn = prefabs.Spike;
        spawn.cloudToSpawn = prefabs.Cloud;
        spawn.birdToSpawn = prefabs.Bird;
        // The card parent is created under the canvas after Fade, so the cards placed in it draw
        // over the fade.
        spawn.parentNotifEnemyDesc = Make.Obj("NotifEnemyDesc", run.Canvas.transform);
        spawn.notifEnemyDesc = prefabs.HazardCard;
        var items = run.GameManagerObject.Add<SpawnItems>();
        // Four items, with a spawn interval given as 5 to 10.
        items.itemsPrefab = new[] { prefabs.ShieldItem, prefabs.BootItem, prefabs.WingsItem, prefabs.ThunderItem };
        items.minTimeSpawn = 5;
        items.maxTimeSpawn = 10;
    }

    /// <summary>A list of badges; its key adds one, as a debug aid of the scripts.</summary>
    static void Badges(Transform parent, string tag, GameObject badge, string key, string name)
    {
        // The tag string is both the object's name and its tag, and each list is given a limit of
        // four badges.
        var list = Make.Obj(tag, parent, tag).Add<ListNotifiationsHorizontal>();
        list.notificationEnemies = badge;
        list.maxList = 4;
        list.ButtonKey = key;
        list.GameObjectName = name;
    }

    /// <summary>Seven looks, one per theme index: day, dusk, night, storm, morning, ash, the end.</summary>
    static void Theme(theme colors, Light sun, Light objectLight)
    {
        colors.lightDirectional = sun;
        colors.lightDirectionalObject = objectLight;
        // The materials start with only a name.
        colors.mtlGround_ = new Material { name = "Ground" };
        colors.mtlDust = new Material { name = "Dust" };
        colors.mtlGroundObs = new Material { name = "GroundObstacle" };
        var sky = new[] { new Color(0.55f, 0.8f, 1f), new Color(0.95f, 0.6f, 0.4f), new Color(0.1f, 0.1f, 0.25f),
            new Color(0.35f, 0.35f, 0.4f), new Color(1f, 0.85f, 0.6f), new Color(0.45f, 0.4f, 0.35f), new Color(0.9f, 0.9f, 0.95f) };
        // Each of the seven sky colours adds one entry to every list, so all six lists share one
        // index per look. Day, (0.55, 0.8, 1), gives fog (0.685, 0.86, 1) and ground (0.375,
        // 0.415, 0.44).
        foreach (var c in sky)
        {
            colors.camColor.Add(c);
            colors.fogColor.Add(Color.Lerp(c, new Color(1, 1, 1), 0.3f));
            colors.groundColor.Add(Color.Lerp(c, new Color(0.3f, 0.25f, 0.2f), 0.7f));
            colors.sunColor.Add(Color.Lerp(c, new Color(1, 1, 0.9f), 0.6f));
            colors.dustColor.Add(Color.Lerp(c, new Color(0.8f, 0.75f, 0.6f), 0.5f));
            colors.groundObsColor.Add(Color.Lerp(c, new Color(0.2f, 0.2f, 0.2f), 0.6f));
        }
    }
}
