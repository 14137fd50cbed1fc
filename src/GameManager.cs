/*
 * Runs one gameplay scene. Start restores the starting level from saved preferences, Update adds
 * distance each frame and raises the level when it passes a threshold, and Update also drives the
 * death sequence. PlayerPrefs carries state between scene loads: COME_BACK picks an exact level
 * (BuyBack) or a checkpoint level (Normal), CURRENT_LEVEL is rewritten every frame, and COINS,
 * LAST_LEVEL and BEST_DISTANCE hold totals. After a death, checkpoint levels go straight to the
 * game-over panel, while other levels first offer a paid comeback with a countdown. ComeBack,
 * ComeBackWithAds and RestartLevel write those keys and reload GamePlay, whose Start reads them
 * back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.Audio;

public class GameManager: MonoBehaviour {

	public TextMeshProUGUI coins, distanceText, levelText;

    /// <summary>
    /// dificultLevel starts at 1 and LevelUp raises it by one per threshold. countCoin is clamped
    /// to zero or more in Update and added to the stored COINS total by savePoint.
    /// </summary>
    public int dificultLevel = 1, countCoin;
    /// <summary>
    /// LevelUp returns early once dificultLevel equals this cap, so the level never goes past 100.
    /// </summary>
    private int maxDificultLevel= 100;
    /// <summary>
    /// Both values are cumulative. When countDistance reaches distanceToNextLevel, LevelUp adds the
    /// new level's increment to the threshold. The comeBackLvl and CheckPoint methods set both
    /// values directly to place a restart at a level's start.
    /// </summary>
    public float countDistance, distanceToNextLevel;

    GameObject player;
    PlayerMotor _player;
    public GameObject deadEffectPlayer_1, deadEffectPlayer_2;
    public float timeDeadEffect;

    public GameObject gameOverUI;

    public TextMeshProUGUI lastDistanceText, lastCoinsText;

    private float counter = 100f, countUpDistance, countUpCoins;

    public int totalCoins;

    public GameObject mainCamera;
    public CameraShake cameraShake;
    public int increaseSpeed, increaseMaxSpeed = 13;

    /// <summary>
    /// Neither value is assigned in this class, so both stay 0. Mathf.SmoothStep(x, 0, 0) returns
    /// x, so the distance and coin labels show the raw values, and framer grows by exactly 0.005
    /// per frame.
    /// </summary>
    float maxValue, t;
    /// <summary>
    /// Set once in Start from the player's starting z position, then used as the per-frame distance
    /// factor in Update.
    /// </summary>
    public float pos;
    /// <summary>
    /// While true, Update stops adding distance. pauseGame sets and clears it, LevelUp sets it at
    /// levels 10 and 20, and GameOver clears it.
    /// </summary>
    public bool countPaused;

    public GameObject notifications;
    public Animator animNotif;
    /// <summary>
    /// Progress of the level notification animation, from 0 to 1. LevelUp resets it to 0 and
    /// notificationsLevel advances and clamps it.
    /// </summary>
    float framer;
    bool notifAction;
    AudioSource notifSound;

    /*SPELLS*/
    GameObject parentNotifEnemies;
    ListNotifiationsHorizontal getNotif;
    GameObject getNotifObj;
    string spellName;
    /// <summary>
    /// Guards the wing spell notification so it runs once per scene. The first call raises it to 1
    /// and clones the notification. Later calls push it to 2 or more, which skips the body.
    /// </summary>
    int countNotifWingSpell;

    public int levelNow;
    theme themes;

    /*Section Comeback*/
    public GameObject ComebackSection;
    public bool comeBackIsReal;
    public int currentLevel;

    /*BuyBack*/
    public TextMeshProUGUI testCurrentLVL;
    public TextMeshProUGUI comebackPrice;
    /// <summary>
    /// Stays 0 until buybackPrices runs after a death, so the coin check in Update passes during
    /// normal play.
    /// </summary>
    private int buyBackPrice;
    public bool timerComeback;
    /// <summary>
    /// Seconds left on the comeback countdown. It only counts down while timerComeback is true and
    /// no ad is showing.
    /// </summary>
    float timeComeback = 5f;

    /*Not Enough Coins*/
    public GameObject notEnoughSection;
    public TextMeshProUGUI notEnoughText;
    public TextMeshProUGUI notEnoughTextTitle;

    /*Level UI*/
    public TextMeshProUGUI level;

    /*Set Audio Effect Mixsers*/
    public AudioMixer audioEffect;

    /*Fade Appereance*/
    public GameObject fadeBackground;
    Animator fadeAnimator;

    public GameObject gamePlayUi;

    /*Level Up Panel / Checkpoint Panel*/
    public GameObject endAllPanelUI;
    Animator cpAnimator;
    public bool endAllPanel;

    public bool levelUpPanel;

    /*ADS*/
    public int countStartAdd;

    AdActive ads;
    public int adsStatus;

    /*Activated Skill Notification*/
    ActivatedSkills activatedSkillsScript;

    /*New Best Notification*/
    public GameObject newBestUI;

    /*//Store Data for Comeback//*/
    public string setLevelCategory = "No";
    public TextMeshProUGUI levelGameOverUI;

    // Use this for initialization
    void Start(){

        // Time.timeScale persists across scene loads, and pauseGame can leave it at 0, so a new
        // run starts unfrozen.
        Time.timeScale = 1f;
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("Graphic"));
        PlayerPrefs.GetInt("COINS");
        // Start needs objects tagged Player, NotifSpell and CheckpointPanel, and one named
        // LevelNotification. If any is missing, a later GetComponent call throws
        // NullReferenceException.
        player = GameObject.FindGameObjectWithTag("Player");
        _player = player.GetComponent<PlayerMotor>();

        cameraShake = mainCamera.GetComponent<CameraShake>();

        distanceText.GetComponent<TextMeshProUGUI>();

        gameOverUI.SetActive(false);

        themes = this.GetComponent<theme>();

        timeDeadEffect = 0f;

        countUpDistance = 0;
        countUpCoins = 0;

        // Captured once, so the distance rate per level stays fixed for the whole run.
        pos = player.transform.position.z;

        PlayerPrefs.GetFloat("volumeMain");

        notifications = GameObject.Find("LevelNotification");
        animNotif = notifications.GetComponent<Animator>();
        notifSound = notifications.GetComponent<AudioSource>();

        /*SPELLS*/
        parentNotifEnemies = GameObject.FindWithTag("NotifSpell");
        getNotif = parentNotifEnemies.GetComponent<ListNotifiationsHorizontal>();
        spellName = "Wings";

        /*Fade Appereance*/
        fadeBackground.SetActive(true);
        // FadeOut true and FadeIn false reveal the scene. The death sequence and endPanelShow
        // later flip both flags.
        fadeAnimator = fadeBackground.gameObject.GetComponent<Animator>();
        fadeAnimator.SetBool("FadeIn",false);
        fadeAnimator.SetBool("FadeOut",true);
        /*Level Up Panel / Checkpoint Panel*/
        endAllPanelUI = GameObject.FindWithTag("CheckpointPanel");
        endAllPanelUI.gameObject.SetActive(false);
        cpAnimator = endAllPanelUI.GetComponent<Animator>();


        /*debug*/
        testCurrentLVL.text = PlayerPrefs.GetInt("COINS").ToString();

        /*ADS*/
        countStartAdd = PlayerPrefs.GetInt("SetRestartAds");
        ads = this.gameObject.GetComponent<AdActive>();
        adsStatus = PlayerPrefs.GetInt("ADS_STATUS");

        activatedSkillsScript = this.transform.GetComponent<ActivatedSkills>();

        newBestUI.SetActive(false);


        // BuyBack resumes at the exact level saved in CURRENT_LEVEL. The branches cover every
        // level from 2 to 29 except the multiples of five. At those levels and at level 1, Update
        // goes straight to GameOver and offers no comeback. For an unmatched value, dificultLevel
        // keeps its default of 1.
        if (PlayerPrefs.GetString("COME_BACK") == "BuyBack")
        {
            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 2){
               comeBackLvl2();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 3)
            {
                comeBackLvl3();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 4)
            {
                comeBackLvl4();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 6)
            {
                comeBackLvl6();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 7)
            {
                comeBackLvl7();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 8)
            {
                comeBackLvl8();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 9)
            {
                comeBackLvl9();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 11)
            {
                comeBackLvl11();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 12)
            {
                comeBackLvl12();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 13)
            {
                comeBackLvl13();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 14)
            {
                comeBackLvl14();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 16)
            {
                comeBackLvl16();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 17)
            {
                comeBackLvl17();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 18)
            {
                comeBackLvl18();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 19)
            {
                comeBackLvl19();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 21)
            {
                comeBackLvl21();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 22)
            {
                comeBackLvl22();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 23)
            {
                comeBackLvl23();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 24)
            {
                comeBackLvl24();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 26)
            {
                comeBackLvl26();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 27)
            {
                comeBackLvl27();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 28)
            {
                comeBackLvl28();
            }

            if (PlayerPrefs.GetInt("CURRENT_LEVEL") == 29)
            {
                comeBackLvl29();
            }
        }

        // These checks are not else-if chained, so each matching CheckPoint call overwrites the
        // one before it. For example, FIRST_LEVEL 17 runs CheckPointFive, then Ten, then FiveTen,
        // and starts at 15. Values of 4 or less give level 1, and 31 or more give 25, because
        // level 30 needs an exact match. If COME_BACK holds neither string, neither block runs.
        if (PlayerPrefs.GetString("COME_BACK") == "Normal")
        {
            if (PlayerPrefs.GetInt("FIRST_LEVEL") <= 4)
            {
                dificultLevel = 1;
            }

            if(PlayerPrefs.GetInt("FIRST_LEVEL") >= 5)
            {
                CheckPointFive();
            }

            if (PlayerPrefs.GetInt("FIRST_LEVEL") >= 10)
            {
                CheckPointTen();
            }

            if (PlayerPrefs.GetInt("FIRST_LEVEL") >= 15)
            {
                CheckPointFiveTen();
            }

            if (PlayerPrefs.GetInt("FIRST_LEVEL") >= 20)
            {
                CheckPointTwenty();
            }

            if (PlayerPrefs.GetInt("FIRST_LEVEL") >= 25)
            {
                CheckPointTwentyFive();
            }

            if (PlayerPrefs.GetInt("FIRST_LEVEL") == 30)
            {
                CheckPointLastGame();
            }
        }

        // A run that starts at level 10 or later gets the wing spell at once, without waiting for
        // Update.
        if(dificultLevel >= 10)
        {
            getNotifWingSpell();
        }
    }
    // Update is called once per frame
    void Update() {

        PlayerPrefs.GetInt("LAST_LEVEL");
        PlayerPrefs.GetInt("CURRENT_LEVEL");

        levelNow = dificultLevel;
        currentLevel = dificultLevel;
        // Written every frame, before the death branch returns, so after a death CURRENT_LEVEL
        // still equals dificultLevel. ComeBack and ComeBackWithAds check exactly that.
        PlayerPrefs.SetInt("CURRENT_LEVEL", dificultLevel);

        // Start Level Up UI
        notificationsLevel();

        level.text = ("Level " + currentLevel);

        // While buyBackPrice is still 0, this check passes and the texts are rewritten each frame.
        // After a death it compares stored coins with the real price.
        if (PlayerPrefs.GetInt("COINS") >= buyBackPrice)
        {
            notEnoughTextTitle.text = "Comeback now!!";
            notEnoughText.text = "Your helmet is " + PlayerPrefs.GetInt("COINS") + ". ";
        }

        // Set Time to ComeBack Started
        if (!ads.showAd && timerComeback == true)
        {
            timeComeback -= Time.deltaTime;

            ComebackSection.transform.GetChild(3).gameObject.GetComponent<TextMeshProUGUI>().text = timeComeback.ToString("0");
        }


        // Dead; Game Over
        if (_player.died)
        {
            timeDeadEffect += Time.deltaTime;

            // The shake and the death effects fire once, in the frame that hides the run's UI.
            if (timeDeadEffect < 0.1f && gamePlayUi.activeSelf)
            {
                StartCoroutine(cameraShake.Shake(.3f, .3f));
                gamePlayUi.gameObject.SetActive(false);
                DeadEffect();
            }
            else if (timeDeadEffect >= 1f)
            {
                fadeAnimator.SetBool("FadeIn",true);
                fadeAnimator.SetBool("FadeOut",false);

                if (dificultLevel == 1 || dificultLevel == 5 || dificultLevel == 10 || dificultLevel == 15 || dificultLevel == 20 || dificultLevel == 25 || dificultLevel == 30)
                {
                    timeDeadEffect = 1f;
                    GameOver();
                    ComebackSection.gameObject.SetActive(false);
                }
                else if (timeDeadEffect >= 1.2f)
                {
                    buybackPrices();

                    timeDeadEffect = 1.2f;
                    ComebackSection.gameObject.SetActive(true);


                    if(timeComeback <= 0f)
                    {
                        GameOver();
                        ComebackSection.gameObject.SetActive(false);

                        timeComeback = 0;
                        timerComeback = false;
                    }
                }

                
            }
            return;
        }

        // Total Coins cannot be less than 0
        if(countCoin <= 0)
        {
            countCoin = 0;
        }

        // At most one level is gained per frame. If distance passes several thresholds at once,
        // the following frames catch up.
        if(countDistance >= distanceToNextLevel)
        {
            LevelUp();
        }

        if(countPaused == false)
        {
            // Distance grows by pos times level divided by 200 once per frame. For example, pos 2
            // at level 5 adds 0.05 per frame, so higher levels count faster.
            countDistance += (pos * dificultLevel)/200;
            distanceText.text = Mathf.SmoothStep(countDistance, maxValue, t).ToString("0")  + "m";
        }

        coins.text = Mathf.SmoothStep(countCoin, maxValue, t).ToString("0");
        levelText.text = "LEVEL " + dificultLevel.ToString();

        // Called every frame from level 10 on, but countNotifWingSpell limits the work to the
        // first call.
        if (dificultLevel >= 10)
        {
            getNotifWingSpell();
        }

        // Child 2 of the notification object is shown only on the checkpoint levels 5, 10, 15, 20,
        // 25 and 30.
        if (dificultLevel == 5 || dificultLevel == 10 || dificultLevel == 15 || dificultLevel == 20 || dificultLevel == 25 || dificultLevel == 30)
        {
            notifications.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            notifications.transform.GetChild(2).gameObject.SetActive(false);
        }
    }

    void getNotifWingSpell()
    {
        // The loop body runs exactly once per call.
        for (int i = 0; i < 1; i++)
        {
            countNotifWingSpell += 1;

            // Only the first call gets here. If the cloned entry is missing, the count stays at 1,
            // and the next call raises it to 2, which skips this block.
            if (countNotifWingSpell < 2)
            {
                getNotif.CloneUiInformationSpell();

                // Unity objects test false when null or destroyed. On success, the clone is
                // renamed to spellName and put first in the player's haveSpell list. Its child 4
                // chain is enabled and child 5 is hidden.
                if (getNotif.listSpell[0])
                {
                    getNotifObj = getNotif.listSpell[0].gameObject;
                    getNotifObj.transform.name = spellName;
                    _player.haveSpell.Insert(0, getNotifObj);
                    getNotifObj.transform.GetChild(4).gameObject.SetActive(true);
                    getNotifObj.transform.GetChild(4).transform.GetChild(0).gameObject.SetActive(true);
                    getNotifObj.transform.GetChild(4).transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
                    getNotifObj.transform.GetChild(5).gameObject.SetActive(false);

                    countNotifWingSpell = 2;
                }
                // Runs on the first call whether or not the clone was found.
                _player.flySpeedActive();
            }
        }
    }


    /*CHECKPOINT OR SAVE POINT IN CASE OF DEBUG OR TESTING*/
    public void CheckPointFirts()
    {
        dificultLevel = 1;

        countDistance = 0;
        distanceToNextLevel = 10;

        themes.themeColor = 0;
    }

    /*Level 2*/
    public void comeBackLvl2()
    {
        // Each comeBackLvl and CheckPoint method puts countDistance at the start of its level and
        // distanceToNextLevel one increment ahead. For example, level 3 starts at 35 and levels up
        // at 70, then LevelUp adds 45 to reach 115, the start of level 4. themeColor changes only
        // at the checkpoint levels.
        dificultLevel = 2;

        countDistance = 10;
        distanceToNextLevel = countDistance + 25;

        themes.themeColor = 0;
    }

    /*Level 3*/
    public void comeBackLvl3()
    {
        dificultLevel = 3;

        countDistance = 35;
        distanceToNextLevel = countDistance + 35;

        themes.themeColor = 0;
    }

    /*Level 4*/
    public void comeBackLvl4()
    {
        dificultLevel = 4;

        countDistance = 70;
        distanceToNextLevel = countDistance + 45;

        themes.themeColor = 0;
    }

    /*CHECKPOINT OR SAVE POINT IN CASE OF DEBUG OR TESTING*/
    /*Level 5*/
    public void CheckPointFive()
    {
        // Start chains the CheckPoint methods on the Normal path, and the BuyBack path uses the
        // comeBackLvl methods.
        dificultLevel = 5;

        countDistance = 115;
        distanceToNextLevel = countDistance + 85;

        themes.themeColor = 4;
    }

    /*Level 6*/
    public void comeBackLvl6()
    {
        dificultLevel = 6;

        countDistance = 200;
        distanceToNextLevel = countDistance + 85;

        themes.themeColor = 4;
    }

    /*Level 7*/
    public void comeBackLvl7()
    {
        dificultLevel = 7;

        countDistance = 285;
        distanceToNextLevel = countDistance + 100;

        themes.themeColor = 4;
    }

    /*Level 8*/
    public void comeBackLvl8()
    {
        dificultLevel = 8;

        countDistance = 385;
        distanceToNextLevel = countDistance + 100;

        themes.themeColor = 4;
    }

    /*Level 9*/
    public void comeBackLvl9()
    {
        dificultLevel = 9;

        countDistance = 465;
        distanceToNextLevel = countDistance + 180;

        themes.themeColor = 4;
    }

    /*CHECKPOINT OR SAVE POINT IN CASE OF DEBUG OR TESTING*/
    /*Level 10*/
    public void CheckPointTen()
    {
        dificultLevel = 10;

        countDistance = 645;
        distanceToNextLevel = countDistance + 180;

        themes.themeColor = 2;
    }

    /*Level 11*/
    public void comeBackLvl11()
    {
        dificultLevel = 11;

        countDistance = 825;
        distanceToNextLevel = countDistance + 360;

        themes.themeColor = 2;
    }

    /*Level 12*/
    public void comeBackLvl12()
    {
        dificultLevel = 12;

        countDistance = 1185;
        distanceToNextLevel = countDistance + 360;

        themes.themeColor = 2;
    }

    /*Level 13*/
    public void comeBackLvl13()
    {
        dificultLevel = 13;

        countDistance = 1545;
        distanceToNextLevel = countDistance + 360;

        themes.themeColor = 2;
    }

    /*Level 14*/
    public void comeBackLvl14()
    {
        dificultLevel = 14;

        countDistance = 1905;
        distanceToNextLevel = countDistance + 360;

        themes.themeColor = 2;
    }

    /*CHECKPOINT OR SAVE POINT IN CASE OF DEBUG OR TESTING*/
    /*Level 15*/
    public void CheckPointFiveTen()
    {
        dificultLevel = 15;

        countDistance = 2265;
        distanceToNextLevel = countDistance + 360;

        themes.themeColor = 1;
    }

    /*Level 16*/
    public void comeBackLvl16()
    {
        dificultLevel = 16;

        countDistance = 2625;
        distanceToNextLevel = countDistance + 360;

        themes.themeColor = 1;
    }

    /*Level 17*/
    public void comeBackLvl17()
    {
        dificultLevel = 17;

        countDistance = 2985;
        distanceToNextLevel = countDistance + 360;

        themes.themeColor = 1;
    }

    /*Level 18*/
    public void comeBackLvl18()
    {
        dificultLevel = 18;

        countDistance = 3345;
        distanceToNextLevel = countDistance + 360;

        themes.themeColor = 1;
    }

    /*Level 19*/
    public void comeBackLvl19()
    {
        dificultLevel = 19;

        countDistance = 3705;
        distanceToNextLevel = countDistance + 360;

        themes.themeColor = 1;
    }

    /*CHECKPOINT OR SAVE POINT IN CASE OF DEBUG OR TESTING*/
    /*Level 20*/
    public void CheckPointTwenty()
    {
        dificultLevel = 20;

        countDistance = 4065;
        distanceToNextLevel = countDistance + 400;

        themes.themeColor = 3;
    }

    /*Level 21*/
    public void comeBackLvl21()
    {
        dificultLevel = 21;

        countDistance = 4465;
        distanceToNextLevel = countDistance + 400;

        themes.themeColor = 3;
    }

    /*Level 22*/
    public void comeBackLvl22()
    {
        dificultLevel = 22;

        countDistance = 4865;
        distanceToNextLevel = countDistance + 400;

        themes.themeColor = 3;
    }

    /*Level 23*/
    public void comeBackLvl23()
    {
        dificultLevel = 23;

        countDistance = 5265;
        distanceToNextLevel = countDistance + 400;

        themes.themeColor = 3;
    }

    /*Level 24*/
    public void comeBackLvl24()
    {
        dificultLevel = 24;

        countDistance = 5665;
        distanceToNextLevel = countDistance + 400;

        themes.themeColor = 3;
    }

    /*CHECKPOINT OR SAVE POINT IN CASE OF DEBUG OR TESTING*/
    /*Level 25*/
    public void CheckPointTwentyFive()
    {
        dificultLevel = 25;

        countDistance = 6065;
        distanceToNextLevel = countDistance + 400;

        themes.themeColor = 5;
    }

    /*Level 26*/
    public void comeBackLvl26()
    {
        dificultLevel = 26;

        countDistance = 6565;
        distanceToNextLevel = countDistance + 500;

        themes.themeColor = 5;
    }

    /*Level 27*/
    public void comeBackLvl27()
    {
        dificultLevel = 27;

        countDistance = 7065;
        distanceToNextLevel = countDistance + 500;

        themes.themeColor = 5;
    }

    /*Level 28*/
    public void comeBackLvl28()
    {
        dificultLevel = 28;

        countDistance = 7565;
        distanceToNextLevel = countDistance + 500;

        themes.themeColor = 5;
    }

    /*Level 29*/
    public void comeBackLvl29()
    {
        dificultLevel = 29;

        countDistance = 8065;
        distanceToNextLevel = countDistance + 500;

        themes.themeColor = 5;
    }

    /*CHECKPOINT OR SAVE POINT IN CASE OF DEBUG OR TESTING*/
    /*Level 30*/
    public void CheckPointLastGame()
    {
        dificultLevel = 30;

        // Level 30 is the last checkpoint. Start calls it only when FIRST_LEVEL is exactly 30.
        countDistance = 8565;
        distanceToNextLevel = countDistance + 500;

        themes.themeColor = 6;
    }

    public void pauseGame()
    {
        // Requires an object named Pause whose children 0 and 1 are swapped between the running
        // and paused states.
        GameObject pauseBtn = GameObject.Find("Pause");

        // The toggle depends only on whether timeScale is exactly 1. Any other value, including 0,
        // takes the resume branch.
        if (Time.timeScale == 1f)
        {
            Time.timeScale = 0f;
            // Lowers the mixer's exposed volumeEffect parameter to -50 dB while paused. Resume
            // sets it back to 0 dB.
            audioEffect.SetFloat("volumeEffect", -50f);
            pauseBtn.transform.GetChild(0).gameObject.SetActive(false);
            pauseBtn.transform.GetChild(1).gameObject.SetActive(true);

            countPaused = true;
        }
        else
        {
            Time.timeScale = 1f;
            audioEffect.SetFloat("volumeEffect", -0f);
            pauseBtn.transform.GetChild(0).gameObject.SetActive(true);
            pauseBtn.transform.GetChild(1).gameObject.SetActive(false);

            countPaused = false;
        }
    }


    void notificationsLevel()
    {
        if (!_player.died)
        {
            // framer starts at 0 when the scene loads, so the notification also plays at the start
            // of each run. It then takes 200 frames at 0.005 each to reach 1.
            animNotif.SetFloat("frame", framer);
            framer += Mathf.SmoothStep(0.005f, maxValue, t);

            if (framer >= 1.0f)
            {
                framer = 1f;
                levelUpPanel = false;
            }

            /*Open sound notif level*/
            if (framer <= 0.01f)
            {
                notifSound.playOnAwake = true;
                notifSound.loop = false;

                if (!notifSound.isPlaying)
                {
                    notifSound.Play();
                }
            }
        }
    }

    public void savePoint()
    {
        /*Store Coins*/
        totalCoins = PlayerPrefs.GetInt("COINS") + countCoin;
        PlayerPrefs.SetInt("COINS", totalCoins);

        /*Start timer check point*/
        timerComeback = true;
    }

    void LevelUp()
    {
        /*If Reach 100 level
         * avoid countine level*/
        if (dificultLevel == maxDificultLevel)
        {
            return;
        }

        // The increments below apply to the new level: 2 adds 25, 3 adds 35, 4 adds 45, 5–6 add
        // 85, 7–8 add 100, 9–10 add 180, 11–20 add 360, 21–25 add 400, 26 and up add 500. For
        // example, at level 4 the threshold is 115, and leveling up moves it to 200.
        dificultLevel++;

        /*Notif open*/
        levelUpPanel = true;
        framer = 0f;

        /////////////////////////////////////////////////////////
        ///////////CURRENT LEVEL COMEBACK ON CHECKPOINT//////////
        currentLevel = dificultLevel;

        /*Setting Difficult Level*/
        if (dificultLevel == 1)
        {
            distanceToNextLevel += (10);
        }

        if (dificultLevel == 2)
        {
            distanceToNextLevel += (25);
        }

        if (dificultLevel == 3)
        {
           distanceToNextLevel += (35);
        }

        if (dificultLevel == 4)
        {
            distanceToNextLevel += (45);
        }

        if (dificultLevel == 5 || dificultLevel == 6)
        {
            distanceToNextLevel += (85);
        }

        if (dificultLevel == 7 || dificultLevel == 8)
        {
            distanceToNextLevel += (100);
        }

        if (dificultLevel == 9 || dificultLevel == 10)
        {
            distanceToNextLevel += (180);
        }
        
        // Levels 10 to 19 reset the jumps to 2 plus countFly on each level-up.
        if (dificultLevel >= 10 && dificultLevel <= 19)
        {
            _player.max_jump = 2;
            _player.countFly = _player.canFly;
            _player.max_jump = _player.max_jump + _player.countFly;
        }

        if (dificultLevel >= 11 && dificultLevel <= 20)
        {
            distanceToNextLevel += (360);
        }

        if (dificultLevel >= 21 && dificultLevel <= 25)
        {
            distanceToNextLevel += (400);
        }

        if (dificultLevel >= 26)
        {
            distanceToNextLevel += (500);
        }

        /*Notify spell*/
        if(dificultLevel == 10)
        {
            activatedSkillsScript.showNotification = true;
            if(activatedSkillsScript.showNotification)
            {
                countPaused = true;
            }
        }

        if(dificultLevel == 20)
        {
            activatedSkillsScript.showNotification2 = true;
            if (activatedSkillsScript.showNotification2)
            {
                countPaused = true;
            }
        }

        /*SetDifficulty*/
        Debug.Log("Increase speed " + increaseSpeed);
        Debug.Log("level " + dificultLevel);
        Debug.Log("Distance " + distanceToNextLevel);
    }

    public void endPanelShow()
    {
        endAllPanel = true;
        // pauseGame toggles, so this pauses only if time is running when the panel opens.
        pauseGame();
        endAllPanelUI.gameObject.SetActive(true);

        cpAnimator.SetBool("Play", true);
        cpAnimator.SetBool("Hide", false);

        fadeAnimator.SetBool("FadeIn", true);
        fadeAnimator.SetBool("FadeOut", false);
    }


    public void endPanelHide()
    {
        /*Load Scene*/
        SceneManager.LoadScene("EndGame");
        // SceneManager.LoadScene finishes in a later frame, so this call still runs and flips the
        // time scale that endPanelShow paused.
        pauseGame();
    }


    void DeadEffect()
    {
        Instantiate(deadEffectPlayer_1, player.transform.position, Quaternion.identity);
        Instantiate(deadEffectPlayer_2, player.transform.position, Quaternion.identity);
    }

    /*AdActive*/
    public void RestartLevel()
    {

        /*ads count*/
        countStartAdd += 1;
        // The counter is stored at once so it survives the reload. At 3 an ad plays and the scene
        // still reloads below. At 7 an ad plays with no reload here. At 11 or more a reward ad
        // plays and the count restarts from 0.
        PlayerPrefs.SetInt("SetRestartAds", countStartAdd);

        if (PlayerPrefs.GetInt("SetRestartAds") == 3)
        {
            ads.ShowAdVideo();
        }

        if (PlayerPrefs.GetInt("SetRestartAds") == 7)
        {
            ads.ShowAdVideo();
        }
        else if (PlayerPrefs.GetInt("SetRestartAds") >= 11)
        {
            ads.restartAdReward();
            countStartAdd = 0;
        }
        else
        {
            // If this run reached or passed FIRST_LEVEL, that level becomes the new FIRST_LEVEL,
            // which Start rounds down to a checkpoint. For example, dying at 17 restarts at 15.
            // Otherwise FIRST_LEVEL is left unchanged.
            if (dificultLevel >= PlayerPrefs.GetInt("FIRST_LEVEL"))
            {
                dificultLevel = levelNow;
                setLevelCategory = "Normal";

                PlayerPrefs.SetString("COME_BACK", setLevelCategory);

                PlayerPrefs.SetInt("FIRST_LEVEL", dificultLevel);
                SceneManager.LoadScene("GamePlay");
            }
            else
            {
                setLevelCategory = "Normal";
                PlayerPrefs.SetString("COME_BACK", setLevelCategory);

                //store last level before dead
                dificultLevel = PlayerPrefs.GetInt("LAST_LEVEL");
                SceneManager.LoadScene("GamePlay");
            }
        }

    }

    public void closePricesNotEnough()
    {
        notEnoughSection.gameObject.SetActive(false);
        // Restarts the countdown that ComeBack stopped when coins were short.
        timerComeback = true;
    }

    public void buybackPrices()
    {
        int levels = 30;

        // The price is 100 times the level for levels 0–29; for example, level 17 costs 1700. At
        // most one value of i matches. For level 30 or above the price is left unchanged.
        for (int i = 0; i < levels; i++)
        {
            if (dificultLevel == i)
            {
                buyBackPrice = 100 * i;
                comebackPrice.text = buyBackPrice.ToString("0");
            }

            if (i >= levels)
            {
                i = 0;
            }
        }
    }

    public void ComeBack()
    {
        if (PlayerPrefs.GetInt("COINS") < buyBackPrice)
        {
            // Stops the countdown while the not-enough panel is open, until closePricesNotEnough
            // restarts it.
            timerComeback = false;
            notEnoughSection.gameObject.SetActive(true);
            notEnoughTextTitle.text = "Helmet not enough!";
            notEnoughText.text = ("Your helmet is " + PlayerPrefs.GetInt("COINS") + ", " + "you need " + buyBackPrice + " helmet" + " for comeback. ");
        }
        else
        {
            int coin = PlayerPrefs.GetInt("COINS");
            coin = coin - buyBackPrice;
            PlayerPrefs.SetInt("COINS", coin);

            // Update writes CURRENT_LEVEL every frame, so this holds during the death sequence.
            // The reloaded scene then takes the BuyBack path in Start.
            if (dificultLevel == PlayerPrefs.GetInt("CURRENT_LEVEL"))
            {
                dificultLevel = currentLevel;

                /*Save caterory come back*/
                setLevelCategory = "BuyBack";
                PlayerPrefs.SetString("COME_BACK", setLevelCategory);
                /*Save current level comeback*/
                PlayerPrefs.SetInt("CURRENT_LEVEL", dificultLevel);

                SceneManager.LoadScene("GamePlay");
            }
        }
    }

    public void ComeBackWithAds()
    {
        // Same reload as ComeBack, but with no coin check and no deduction.
        if (dificultLevel == PlayerPrefs.GetInt("CURRENT_LEVEL"))
        {
            dificultLevel = currentLevel;

            /*Save caterory come back*/
            setLevelCategory = "BuyBack";
            PlayerPrefs.SetString("COME_BACK", setLevelCategory);
            /*Save current level comeback*/
            PlayerPrefs.SetInt("CURRENT_LEVEL", dificultLevel);

            SceneManager.LoadScene("GamePlay");

        }
    }

    public void GameOver()
    {
        countPaused = false;
        Time.timeScale = 1f;
        ComebackSection.gameObject.SetActive(false);

        // countDistance includes the starting distance set by the checkpoint or comeback method.
        lastDistanceText.text = countDistance.ToString("0") + "m";
        lastCoinsText.text = countCoin.ToString("0");

        levelGameOverUI.text = "LEVEL " + dificultLevel.ToString();

        // LAST_LEVEL keeps the highest level reached across runs.
        if(PlayerPrefs.GetInt("LAST_LEVEL") < dificultLevel)
        {
            PlayerPrefs.SetInt("LAST_LEVEL", dificultLevel);
        }

        // Distance is truncated to an int before comparing. A new record both shows newBestUI and
        // saves the value.
        if(PlayerPrefs.GetInt("BEST_DISTANCE") < (int)countDistance)
        {
            newBestUI.SetActive(true);
            PlayerPrefs.SetInt("BEST_DISTANCE", (int)countDistance);
        }

        gameOverUI.SetActive(true);
    }

}
