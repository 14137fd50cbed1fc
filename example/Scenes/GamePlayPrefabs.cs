using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The run's prefabs, built once per scene load: hazards, items, ground tiles, badges, the hazard card and effects.
/// Geometry: the ground's top is at y -1 and the runner stands at y 0 (its CharacterController is 2 high), so a
/// hazard reaches the runner's box when it reaches below y 1.
/// </summary>
public sealed class GamePlayPrefabs
{
    public GameObject Soldier, Giant, Spike, Cloud, Bird, ShieldItem, BootItem, WingsItem, ThunderItem;
    public GameObject Ground, GroundPit, GroundLast;
    public GameObject EnemyBadge, SpellBadge, HazardCard;
    public GameObject DeadEffect1, DeadEffect2, JumpDust, LittleJumpDust, RunDust, SuperRunDust, ShieldEffect;
    public GameObject ThunderStrike, ThunderSound, UltimateLight, BublePoint;
    readonly GameObject explosion, hitSound;

    /// <summary>Hit sounds go to the effects mixer group.</summary>
    public GamePlayPrefabs(AudioMixerGroup effects)
    {
        DeadEffect1 = Build.Prefab("DeadEffect1");
        DeadEffect2 = Build.Prefab("DeadEffect2");
        JumpDust = Build.Prefab("JumpDust");
        LittleJumpDust = Build.Prefab("LittleJumpDust");
        RunDust = Build.Prefab("RunDust");
        SuperRunDust = Build.Prefab("SuperRunDust");
        ShieldEffect = Build.Prefab("ShieldEffect");
        ThunderStrike = Build.Prefab("ThunderStrike");
        ThunderSound = Build.Prefab("ThunderSound");
        ThunderSound.Sound(Build.Clip("Thunder", 2.5f), playOnAwake: true);
        UltimateLight = Build.Prefab("UltimateLight");
        UltimateLight.Add<Light>();
        explosion = Build.Prefab("Explosion");

        // The "+1" over a hazard: child 0 holds the text (0) and the helmet icon (1).
        BublePoint = Build.Prefab("BublePoint");
        var point = Build.Obj("Point", BublePoint.transform);
        Build.Obj("PointText", point.transform).Add<TextMeshPro>();
        Build.Obj("Helmet", point.transform).Add<SpriteRenderer>();

        hitSound = Build.Prefab("HitSound");
        var hit = hitSound.Add<EnemySound>();
        hit.hitEnemySounds = new[] { Build.Clip("Hit1", 0.5f), Build.Clip("Hit2", 0.5f), Build.Clip("Hit3", 0.5f) };
        hit.audioEffectMaster = effects;

        BuildHazards();
        BuildItems();
        BuildGround();
        BuildUi();
    }

    void BuildHazards()
    {
        // A soldier falls from 7 above the runner onto the ground and walks at it; its trigger is 2 wide, so it
        // reaches the runner from the x jitter of +-1 it spawns with.
        Soldier = Build.Prefab("Soldier", "Enemy");
        Soldier.Add<CharacterController>();
        Soldier.Box(new Vector3(2, 2, 1), trigger: true);
        Soldier.Add<EnemyMotor>().maxSpeed = 3f;
        var point = Soldier.Add<EnemyPoint>();
        point.deadEffect = explosion;
        point.deadSound = hitSound;
        point.bublePoint = BublePoint;

        // A giant is placed at y 5: its body stands on the ground (y -1 to 7). The body trigger is the lower part
        // (up to y 2.5), which a runner or a plain jump meets; a double jump reaches the head above it.
        Giant = Build.Prefab("Giant", "Enemy");
        var body = Giant.Add<CharacterController>();
        body.size = new Vector3(2, 8, 2);
        body.center = new Vector3(0, -2, 0);
        var giant = Giant.Add<EnemyGiant>();
        giant.deadEffect = explosion;
        giant.bublePoint = BublePoint;
        Build.Obj("Head", Giant.transform, "HitHeadGiant").Box(new Vector3(2, 4.5f, 2), new Vector3(0, -0.25f, 0), true);
        Build.Obj("Body", Giant.transform, "HitBodyGiant").Box(new Vector3(2, 3.5f, 2), new Vector3(0, -4.25f, 0), true);

        // Spikes are placed at y -1.6 and stand 1.6 high, into the runner's box.
        Spike = Build.Prefab("Spike", "TRAP_CRYSTAL");
        Spike.Box(new Vector3(1, 1.6f, 1), new Vector3(0, 0.8f, 0), true);
        Spike.Add<TrapController>().deadEffect = explosion;

        Cloud = Build.Prefab("BlackCloud");
        Cloud.Box(new Vector3(3, 2, 3), trigger: true);
        Cloud.Add<CloudMotor>().blackEffect = Build.Prefab("BlackSmoke");

        Bird = Build.Prefab("FlyingSword", "Enemy");
        Bird.Add<CharacterController>().size = new Vector3(1, 1, 2);
        Bird.Box(new Vector3(1.5f, 1.5f, 2), trigger: true);
        Bird.Sound(Build.Clip("SwordHit", 0.5f));
        var bird = Bird.Add<BirdMotor>();
        bird.sparkEffect = Build.Prefab("Spark");
        bird.deadEffect = explosion;
        bird.bublePoint = BublePoint;
        bird.redTarget = Build.Prefab("RedTarget");
        bird.redTarget.Add<Image>().color = new Color(1, 0, 0);
    }

    /// <summary>Items float where they spawn, 7 above the runner; their trigger reaches down through the runner's line.</summary>
    void BuildItems()
    {
        ShieldItem = Item("ShieldItem");
        ShieldItem.Add<ShieldItemMotor>();
        BootItem = Item("BootItem");
        BootItem.Add<SpeedItemMotor>();
        WingsItem = Item("WingsItem");
        WingsItem.Add<wingsItem>();
        ThunderItem = Item("ThunderItem");
        var thunder = ThunderItem.Add<ItemThunder>();
        thunder.thunderEffect = Build.Prefab("ThunderPickup");
        thunder.thunderEffect.Sound(Build.Clip("ThunderPickup", 1f), playOnAwake: true);
        thunder.thunderEffect2 = Build.Prefab("ThunderFlash");
    }

    static GameObject Item(string name)
    {
        var item = Build.Prefab(name);
        item.Box(new Vector3(2, 16, 2), new Vector3(0, -4, 0), true);
        return item;
    }

    /// <summary>
    /// A tile is centred on its place: GroundManager removes the oldest one when the runner is safeZone (15, half a
    /// tile) past its place, as it steps off it. The top is at y -1.
    /// </summary>
    void BuildGround()
    {
        Ground = Build.Prefab("Ground", "Ground");
        Ground.Box(new Vector3(6, 1, 30), new Vector3(0, -1.5f, 0));

        // A gap from -3 to 3; falling into it meets the slow-time trigger, which reaches deep so that a fast fall
        // still passes through it.
        GroundPit = Build.Prefab("GroundPit");
        Build.Obj("Floor", GroundPit.transform, "Ground").Box(new Vector3(6, 1, 12), new Vector3(0, -1.5f, -9));
        Build.Obj("Floor", GroundPit.transform, "Ground").Box(new Vector3(6, 1, 12), new Vector3(0, -1.5f, 9));
        var slow = Build.Obj("SlowTime", GroundPit.transform);
        slow.Box(new Vector3(6, 60, 18), new Vector3(0, -31.5f, 6), true);
        slow.Add<slowTime>();

        // The last tile takes 90 from where the tiles before end: ground for 60 with the end wall near its end,
        // then the drop.
        GroundLast = Build.Prefab("GroundLast");
        Build.Obj("Floor", GroundLast.transform, "Ground").Box(new Vector3(6, 1, 60), new Vector3(0, -1.5f, 15));
        Build.Obj("EndWall", GroundLast.transform, new Vector3(0, 0, 40), "WALL_END").Box(new Vector3(6, 20, 1), new Vector3(0, 8, 0), true);
    }

    void BuildUi()
    {
        // A hazard badge: distance text (1), giant icon (2), bird icon (3).
        EnemyBadge = Build.Prefab("EnemyBadge");
        Build.Image("Background", EnemyBadge.transform);
        Build.Text("Distance", EnemyBadge.transform);
        Inactive(Build.Image("GiantIcon", EnemyBadge.transform));
        Inactive(Build.Image("BirdIcon", EnemyBadge.transform));

        // A power badge: shield (1), boot (2), cloud with its count (3), wings with the fly count (4: ready with
        // its count, spent), countdown fill (5).
        SpellBadge = Build.Prefab("SpellBadge");
        Build.Image("Background", SpellBadge.transform);
        Inactive(Build.Image("ShieldIcon", SpellBadge.transform));
        Inactive(Build.Image("BootIcon", SpellBadge.transform));
        var cloud = Inactive(Build.Image("CloudIcon", SpellBadge.transform));
        Build.Text("CloudCount", cloud.transform);
        var wings = Inactive(Build.Obj("WingsIcon", SpellBadge.transform));
        var ready = Inactive(Build.Image("WingsReady", wings.transform));
        Build.Text("FlyCount", ready.transform);
        Inactive(Build.Image("WingsSpent", wings.transform));
        Build.Image("Countdown", SpellBadge.transform);

        // The first-sight card: title (2), text (3), icons (4: bird, spike, cloud, giant) and its OK button (5),
        // which EnemySpawn wires itself.
        HazardCard = Build.Prefab("HazardCard");
        HazardCard.Add<Animator>();
        HazardCard.Sound(Build.Clip("CardOpen", 0.5f));
        Build.Image("Background", HazardCard.transform);
        Build.Image("Header", HazardCard.transform);
        Build.Text("CardTitle", HazardCard.transform);
        Build.Text("CardText", HazardCard.transform);
        var icons = Build.Obj("Icons", HazardCard.transform);
        Inactive(Build.Image("BirdIcon", icons.transform));
        Inactive(Build.Image("SpikeIcon", icons.transform));
        Inactive(Build.Image("CloudIcon", icons.transform));
        Build.Image("GiantIcon", icons.transform);
        Build.Button("closeNotifDesc", HazardCard.transform);
    }

    static T Inactive<T>(T c) where T : Component
    {
        c.gameObject.SetActive(false);
        return c;
    }

    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }
}
