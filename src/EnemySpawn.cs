/*
 * Spawns waves of enemies, giants, spikes, flying birds and clouds ahead of the player, and shows
 * a one-time description panel the first time some of these appear. Each frame Update advances one
 * timer per kind and recomputes spawn lines from the player's z. It then runs the blocks that
 * match the GameManager's dificultLevel; each block compares a timer with a threshold, spawns a
 * random count and resets that timer. The spawn helpers read positions and z offsets that Update
 * has just set, so they are meant to be called only from inside Update. Opening a description
 * panel slows time, and closeNotifDesc restores it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EnemySpawn : MonoBehaviour
{
    public GameObject giantEnemy;
    GameObject newGiantEnemy;
    public GameObject enemy;
    GameObject newEnemy;
    /// <summary>
    /// Size of the current regular-enemy wave; it is redrawn for each wave.
    /// </summary>
    int enemies;
    private Transform playerTransform;
    float spawnZ;
    public float spawnZgiant;
    public float enemyDistance;
    float enemyGiantDistance;
    public float playerDistance;
    public int amountEnemy;
    public float spawnTimer;
    public float spawnTimerGiant;
    /// <summary>
    /// Size of the current giant wave; it is redrawn for each wave.
    /// </summary>
    int giantEnemies = 1;
    Vector3 spawnPos;
    Vector3 spawnPosGiant;
    GameObject player;
    PlayerMotor _player;
    float posX;
    /// <summary>
    /// Base distance ahead of the player for every spawn line. The other lines add their own extra:
    /// giants 3, clouds 4, spikes 6, birds 10.
    /// </summary>
    float longDistance = 35f;
    GameManager gmScript;

    public GameObject spikeToSpawn;
    Vector3 spawnSpikePos;
    public float spawnTimerSpike;
    public int countSpike;
    float newposspikeZ;

    public GameObject cloudToSpawn;
    Vector3 spawnCloudPos;
    public float spawnTimerCloud;
    float timeCloud;
    public int countCloud;
    float newposCloudZ;

    public GameObject birdToSpawn;
    Vector3 spawnBirdPos;
    public float spawnTimerBird;
    public int countBird;
    float newposBirdZ;
    Vector3 newPosBird;

    GameObject parentNotifEnemies;
    ListNotifiationsHorizontal addNotif;
    public GameObject parentNotifEnemyDesc;
    public GameObject notifEnemyDesc;
    /// <summary>
    /// Each notifDesc helper increments its counter before it checks it. With maxShowNed at 2, a
    /// panel therefore opens only on the first call.
    /// </summary>
    int countShowNedGiant = 0, countShowNedBird = 0, countShowNedCloud = 0;
    int maxShowNed = 2;
    public float playTimerNed = 0;
    /// <summary>
    /// Set while a new description panel is waiting to have its OK button wired up in Update.
    /// </summary>
    bool playnotifEnemyDesc = false;
    GameObject newNotif;
    public Button okayButton;

    public GameObject endWallSpawn;
    Vector3 spawnEndWallPos;
    public float spawnTimerEndWalld;
    float newposEndWallZ;
    public int countEndWall = 1;
    bool sp;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        _player = player.GetComponent<PlayerMotor>();
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        gmScript =  this.transform.GetComponent<GameManager>();
        // The int overload excludes its maximum, so the first cloud threshold falls between 7 and
        // 19 seconds.
        timeCloud = Random.Range(7, 20);
    }

    private void Update()
    {
        // Once the player has died, no timer advances and nothing spawns.
        if (_player.died)
        {
            return;
        }
        posX = Random.Range(-1.0f, 1.0f);
        // These timers use scaled time, so they advance slowly while a panel holds timeScale at
        // 0.05.
        spawnTimer += Time.deltaTime;
        spawnTimerGiant += Time.deltaTime;
        spawnTimerSpike += Time.deltaTime;
        spawnTimerCloud += Time.deltaTime;
        spawnTimerBird += Time.deltaTime;
        // Regular enemies appear 7 units above the player and 35 ahead, with one x jitter per
        // frame, so a whole wave shares one point.
        spawnPos = new Vector3( playerTransform.position.x + posX, playerTransform.position.y + 7.0f, playerTransform.position.z + longDistance);
        spawnPosGiant = new Vector3(0, playerTransform.position.y + 7.0f, playerTransform.position.z + (longDistance + 3f));
        spawnSpikePos = new Vector3(0, 0, playerTransform.position.z + (longDistance + 6f));
        spawnCloudPos = new Vector3(0,0, playerTransform.position.z + (longDistance + 4f));
        spawnBirdPos = new Vector3(0, 0, playerTransform.position.z + (longDistance + 10f));

        spawnEndWallPos = new Vector3(0, 0f, playerTransform.position.z + (longDistance + 12f));
        // A wave is spawned within one frame, so each wave spreads out from its own line.
        newposspikeZ = 0;
        newposCloudZ = 0;


        if (playnotifEnemyDesc == true)
        {
            playTimerNed += Time.deltaTime;
            // Child 5 of the panel prefab is expected to hold the OK Button.
            okayButton = newNotif.transform.GetChild(5).transform.GetComponent<Button>();
            // The check uses scaled time. While timeScale stays at 0.05, 0.1 scaled seconds take
            // about 2 real seconds, so the button is wired up only after the panel has had time to
            // animate in.
            if (playTimerNed >= 0.1f)
            {
                playTimerNed = 1;
                playnotifEnemyDesc = false;
                // Clearing the flag first makes sure the listener is added only once for each
                // panel.
                okayButton.onClick.AddListener(closeNotifDesc);
            }
        }
        // At level 31 and above no block matches, so nothing spawns.
        if (gmScript.dificultLevel < 31)
        {
            if (gmScript.dificultLevel == 1)
            {
                if (spawnTimerSpike >= 6)
                {
                    // The int overload excludes its maximum, so this always yields one spike.
                    countSpike = Random.Range(1, 2);
                    for (int i = 0; i < countSpike; i++)
                    {
                        spawnSpike(countSpike);
                    }
                    spawnTimerSpike = 0;
                }
                if (spawnTimer >= 2)
                {
                    enemies = Random.Range(3, 6);
                    for (int i = 0; i < enemies; i++)
                    {
                        spawnEnemy(enemies);
                    }
                    spawnTimer = 0;
                }
            }
            // The spawn block below resets spawnTimerGiant in the same frame, so this panel is
            // tried once per giant wave and opens only the first time.
            if (gmScript.dificultLevel == 2 && gmScript.levelUpPanel == false)
            {
                if (spawnTimerGiant >= 7)
                {
                    notifDescGiant();
                }
            }
            // Levels 2 to 4 add giants. These are held back while the level-up panel is shown.
            if (gmScript.dificultLevel == 2 || gmScript.dificultLevel == 3 || gmScript.dificultLevel == 4)
            {
                if (spawnTimerSpike >= 7)
                {
                    countSpike = Random.Range(1, 3);
                    for (int i = 0; i < countSpike; i++)
                    {
                        spawnSpike(countSpike);
                    }
                    spawnTimerSpike = 0;
                }
                if (spawnTimer >= 2)
                {
                    enemies = Random.Range(3, 6);
                    for (int i = 0; i < enemies; i++)
                    {
                        spawnEnemy(enemies);
                    }
                    spawnTimer = 0;
                }
                if (gmScript.levelUpPanel == false)
                {
                    if (spawnTimerGiant >= 7)
                    {
                        giantEnemies = Random.Range(1, 2);
                        for (int i = 0; i < giantEnemies; i++)
                        {
                            spawnGiantEnemy(giantEnemies);
                        }
                        spawnTimerGiant = 0;
                    }
                }
            }
            // Birds start at level 4. The description is tried on every bird wave, but
            // notifDescBird opens a panel only on the first one.
            if (gmScript.dificultLevel == 4 && gmScript.levelUpPanel == false)
            {
                if (spawnTimerBird >= 18)
                {
                    notifDescBird();
                    countBird = Random.Range(1, 2);
                    for (int i = 0; i < countBird; i++)
                    {
                        spawnBird(countBird);
                    }
                    spawnTimerBird = 0;
                }
            }
            // Unlike levels 2 to 4, this block does not check levelUpPanel, so giants and birds
            // keep spawning while the level-up panel is shown.
            if (gmScript.dificultLevel == 5)
            {
                if (spawnTimerSpike >= 7)
                {
                    countSpike = Random.Range(1, 3);
                    for (int i = 0; i < countSpike; i++)
                    {
                        spawnSpike(countSpike);
                    }
                    spawnTimerSpike = 0;
                }
                if (spawnTimer >= 2)
                {
                    enemies = Random.Range(5, 8);
                    for (int i = 0; i < enemies; i++)
                    {
                        spawnEnemy(enemies);
                    }
                    spawnTimer = 0;
                }
                if (spawnTimerBird >= 17)
                {
                    countBird = Random.Range(1, 2);
                    for (int i = 0; i < countBird; i++)
                    {
                        spawnBird(countBird);
                    }
                    spawnTimerBird = 0;
                }
                if (spawnTimerGiant >= 7)
                {
                    giantEnemies = Random.Range(1, 3);
                    for (int i = 0; i < giantEnemies; i++)
                    {
                        spawnGiantEnemy(giantEnemies);
                    }
                    spawnTimerGiant = 0;
                }
            }
            // Levels 6 and 7 guarantee 2 spikes and allow up to 8 enemies per wave.
            if (gmScript.dificultLevel == 6 || gmScript.dificultLevel == 7)
            {
                if (spawnTimerSpike >= 7)
                {
                    countSpike = Random.Range(2, 3);
                    for (int i = 0; i < countSpike; i++)
                    {
                        spawnSpike(countSpike);
                    }
                    spawnTimerSpike = 0;
                }
                if (spawnTimer >= 2)
                {
                    enemies = Random.Range(5, 9);
                    for (int i = 0; i < enemies; i++)
                    {
                        spawnEnemy(enemies);
                    }
                    spawnTimer = 0;
                }
                if (spawnTimerGiant >= 7)
                {
                    giantEnemies = Random.Range(1, 3);
                    for (int i = 0; i < giantEnemies; i++)
                    {
                        spawnGiantEnemy(giantEnemies);
                    }
                    spawnTimerGiant = 0;
                }
                if (spawnTimerBird >= 15)
                {
                    countBird = Random.Range(1, 2);
                    for (int i = 0; i < countBird; i++)
                    {
                        spawnBird(countBird);
                    }
                    spawnTimerBird = 0;
                }
            }
            // This block and the level-10 block both run from level 10 on, and they share timers.
            // This block comes first, so where the thresholds match (enemies at 2 s, spikes at 7
            // s) it spawns and resets first. For example, at level 12 enemy waves stay at 5 to 9,
            // and spike waves at 2.
            if (gmScript.dificultLevel >= 8)
            {
                if (spawnTimer >= 2)
                {
                    enemies = Random.Range(5, 10);
                    for (int i = 0; i < enemies; i++)
                    {
                        spawnEnemy(enemies);
                    }
                    spawnTimer = 0;
                }
                if (spawnTimerSpike >= 7)
                {
                    countSpike = Random.Range(2, 3);
                    for (int i = 0; i < countSpike; i++)
                    {
                        spawnSpike(countSpike);
                    }
                    spawnTimerSpike = 0;
                }
                if (spawnTimerGiant >= 7)
                {
                    giantEnemies = Random.Range(1, 4);
                    for (int i = 0; i < giantEnemies; i++)
                    {
                        spawnGiantEnemy(giantEnemies);
                    }
                    spawnTimerGiant = 0;
                }
                if (spawnTimerBird >= 13)
                {
                    countBird = Random.Range(1, 1);
                    for (int i = 0; i < countBird; i++)
                    {
                        spawnBird(countBird);
                    }
                    spawnTimerBird = 0;
                }
            }
            // The shorter thresholds here win for the timers this block owns alone in practice.
            // Birds come at 10 s instead of 13, and giants come at 4 s instead of 7, with 2 per
            // wave.
            if (gmScript.dificultLevel >= 10)
            {
                if (spawnTimerSpike >= 7)
                {
                    countSpike = Random.Range(3, 8);
                    for (int i = 0; i < countSpike; i++)
                    {
                        spawnSpike(countSpike);
                    }
                    spawnTimerSpike = 0;
                }
                if (spawnTimerBird >= 10)
                {
                    countBird = Random.Range(1, 2);
                    for (int i = 0; i < countBird; i++)
                    {
                        spawnBird(countBird);
                    }
                    spawnTimerBird = 0;
                }
                if (spawnTimer >= 2)
                {
                    enemies = Random.Range(7, 15);
                    for (int i = 0; i < enemies; i++)
                    {
                        spawnEnemy(enemies);
                    }
                    spawnTimer = 0;
                }
                if (spawnTimerGiant >= 4)
                {
                    giantEnemies = Random.Range(2, 3);
                    for (int i = 0; i < giantEnemies; i++)
                    {
                        spawnGiantEnemy(giantEnemies);
                    }
                    spawnTimerGiant = 0;
                }
            }
            // Level 11 introduces clouds and tries the cloud description on each wave.
            if (gmScript.dificultLevel == 11 && gmScript.levelUpPanel == false)
            {
                if (spawnTimerCloud >= 8)
                {
                    notifDescCloud();
                    countCloud = Random.Range(2, 3);
                    for (int i = 0; i < countCloud; i++)
                    {
                        spawnCloud(countCloud);
                    }
                    spawnTimerCloud = 0;
                }
            }
            // Levels 12 to 14 keep level 11's cloud waves of two, without the description and not
            // while the level-up panel is shown.
            if (gmScript.dificultLevel >= 12 && gmScript.dificultLevel <= 14)
            {
                if (gmScript.levelUpPanel == false)
                {
                    if (spawnTimerCloud >= 8)
                    {
                        countCloud = Random.Range(2, 3);
                        for (int i = 0; i < countCloud; i++)
                        {
                            spawnCloud(countCloud);
                        }
                        spawnTimerCloud = 0;
                    }
                }
            }
            if (gmScript.dificultLevel >= 15 && gmScript.dificultLevel <= 19)
            {
                // The threshold is drawn once per wave, from 7 to 19 seconds.
                if (spawnTimerCloud >= timeCloud)
                {
                    countCloud = Random.Range(3, 6);
                    for (int i = 0; i < countCloud; i++)
                    {
                        spawnCloud(countCloud);
                    }
                    spawnTimerCloud = 0;
                    timeCloud = Random.Range(7, 20);
                }
                if (spawnTimerGiant >= 6)
                {
                    giantEnemies = Random.Range(3, 5);
                    for (int i = 0; i < giantEnemies; i++)
                    {
                        spawnGiantEnemy(giantEnemies);
                    }
                    spawnTimerGiant = 0;
                }
            }
            // This block adds no enemies or giants. Those still come from the level-8 and level-10
            // blocks, which also match these levels.
            if (gmScript.dificultLevel >= 20 && gmScript.dificultLevel <= 30)
            {
                if (spawnTimerCloud >= timeCloud)
                {
                    countCloud = Random.Range(5, 10);
                    for (int i = 0; i < countCloud; i++)
                    {
                        spawnCloud(countCloud);
                    }
                    spawnTimerCloud = 0;
                    timeCloud = Random.Range(7, 20);
                }
                if (spawnTimerBird >= 8)
                {
                    countBird = Random.Range(2, 4);
                    for (int i = 0; i < countBird; i++)
                    {
                        spawnBird(countBird);
                    }
                    spawnTimerBird = 0;
                }
                if (spawnTimerSpike >= 7)
                {
                    countSpike = Random.Range(10, 15);
                    for (int i = 0; i < countSpike; i++)
                    {
                        spawnSpike(countSpike);
                    }
                    spawnTimerSpike = 0;
                }
            }
        }
    }
    /// <summary>
    /// Opens a description panel: it creates the prefab under the panel parent, plays its animation
    /// and sound, and sets the flag that Update uses to wire up the button. The loop body runs
    /// once.
    /// </summary>
    void notifDesc()
    {
        // Raising the sibling index draws the panel parent above lower siblings in the UI
        // hierarchy.
        parentNotifEnemyDesc.transform.SetSiblingIndex(8);
        for (int i = 0; i < 1; i++)
        {
            newNotif = Instantiate(notifEnemyDesc, notifEnemyDesc.transform.position, Quaternion.identity);
            newNotif.transform.SetParent(parentNotifEnemyDesc.transform, false);
            newNotif.GetComponent<Animator>().SetBool("Play", true);
            newNotif.GetComponent<AudioSource>().Play();
            playnotifEnemyDesc = true;
            gmScript.pauseGame();
            // The timeScale is set after the pauseGame call, so the game runs at 5% speed until
            // closeNotifDesc.
            Time.timeScale = 0.05f;
            gmScript.countPaused = true;
        }
    }
    /// <summary>
    /// Fills the panel's title (child 2) and body (child 3) with the giant text, but only on the
    /// first call.
    /// </summary>
    void notifDescGiant()
    {
        playTimerNed = 0;
        countShowNedGiant++;
        if (countShowNedGiant < maxShowNed)
        {
            notifDesc();
            newNotif.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = "GIANT";
            newNotif.transform.GetChild(3).gameObject.GetComponent<TextMeshProUGUI>().text = "Don't hit that giant, it will destroy you !! Double jump to destroy it.";
        }
    }
    void notifDescBird()
    {
        playTimerNed = 0;
        countShowNedBird++;
        if (countShowNedBird < maxShowNed)
        {
            notifDesc();
            newNotif.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = "FLYING SWORD";
            newNotif.transform.GetChild(3).gameObject.GetComponent<TextMeshProUGUI>().text = "Careful, flying sword will destroy you, avoid them!!";
            // Inside child 4, child 0 is turned on and child 3 is turned off, which swaps the icon
            // shown for the bird.
            newNotif.transform.GetChild(4).transform.GetChild(0).gameObject.SetActive(true);
            newNotif.transform.GetChild(4).transform.GetChild(3).gameObject.SetActive(false);
        }
    }
 
    /// <summary>
    /// Same pattern as the other helpers, with the cloud text; inside child 4 it turns child 2 on
    /// and child 3 off.
    /// </summary>
    void notifDescCloud()
    {
        playTimerNed = 0;
        countCloud++;
        if (countCloud < maxShowNed)
        {
            notifDesc();
            newNotif.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = "BLACK CLOUD";
            newNotif.transform.GetChild(3).gameObject.GetComponent<TextMeshProUGUI>().text = "Careful, black cloud will decrease your speed and helmet!!";
            newNotif.transform.GetChild(4).transform.GetChild(2).gameObject.SetActive(true);
            newNotif.transform.GetChild(4).transform.GetChild(3).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Undoes notifDesc. It clears countPaused before calling pauseGame, moves the panel parent
    /// back to index 0, and plays the Hide animation on the first child. That child is destroyed
    /// after 0.5 seconds, which lets the animation run.
    /// </summary>
    public void closeNotifDesc()
    {
        gmScript.countPaused = false;
        gmScript.pauseGame();
        playnotifEnemyDesc = false;
        parentNotifEnemyDesc.transform.SetSiblingIndex(0);
        parentNotifEnemyDesc.transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("Play", false);
        parentNotifEnemyDesc.transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("Hide", true);
        Destroy(parentNotifEnemyDesc.transform.GetChild(0).gameObject, 0.5f);
    }
    /// <summary>
    /// Creates one regular enemy at the spawnPos that Update computed this frame. The amount
    /// argument is not read.
    /// </summary>
    public void spawnEnemy(int amount)
    {
        newEnemy = Instantiate(enemy, spawnPos, Quaternion.identity);
    }
    /// <summary>
    /// The giant is created at spawnPos, then moved to x 0 and y 5, 1 to 9 units past the giant
    /// line. Each giant in a wave draws its own offset.
    /// </summary>
    public void spawnGiantEnemy(int amountGiant)
    {
        newGiantEnemy = Instantiate(giantEnemy, spawnPos, Quaternion.identity);
        Vector3 v = new Vector3(0, 5.0f, spawnPosGiant.z);
        float rangeSpawn = Random.Range(1.0f, 9.0f);
        newGiantEnemy.transform.position = v + Vector3.forward * rangeSpawn;
    }
    /// <summary>
    /// Each spike is placed newposspikeZ beyond the spike line. That value grows by 1 to 9 per
    /// spike, so a burst spreads out along z instead of stacking in one place; Update sets it back
    /// to 0 every frame.
    /// </summary>
    public void spawnSpike(int amountSpike)
    {
        GameObject spike;
        spike = Instantiate(spikeToSpawn, spawnSpikePos, Quaternion.identity);
        Vector3 v = new Vector3(0, -1.6f, spawnSpikePos.z);
        spike.transform.position = v + Vector3.forward * newposspikeZ;
        newposspikeZ += Random.Range(1.0f, 9.0f);
    }
    /// <summary>
    /// Each cloud gets a random height from 4 to 11 and sits newposCloudZ past the cloud line. That
    /// offset grows by 3 to 13 per cloud; for example, three clouds may land at 0, 5 and 13.
    /// </summary>
    public void spawnCloud(int amountCloud)
    {
        GameObject cloud;
        cloud = Instantiate(cloudToSpawn, spawnCloudPos, Quaternion.identity);
        Vector3 v = new Vector3(0, Random.Range(4f, 11f), spawnCloudPos.z);
        cloud.transform.position = v + Vector3.forward * newposCloudZ;
        newposCloudZ += Random.Range(3.0f, 13.0f);
    }
    /// <summary>
    /// Birds spawn 80 units past the bird line, which puts them 125 units ahead of the player.
    /// Their height range is 0 to 4 below level 10 and 0 to 10 from level 10. Below level 1,
    /// newPosBird keeps whatever value it held before.
    /// </summary>
    public void spawnBird(int amount)
    {
        if (gmScript.dificultLevel >= 1 && gmScript.dificultLevel <= 9)
        {
            newPosBird = new Vector3(0, Random.Range(0f, 4f), +80);
        }
        if (gmScript.dificultLevel >= 10)
        {
            newPosBird = new Vector3(0, Random.Range(0f, 10f), +80);
        }
        GameObject bird = Instantiate(birdToSpawn, spawnBirdPos + newPosBird, Quaternion.identity);
        // Each bird gets its own speed from 15 to 20 on its BirdMotor.
        bird.gameObject.GetComponent<BirdMotor>().speed = Random.Range(15f, 20f);
    }
}
