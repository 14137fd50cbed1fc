/*
 * Builds the level-select screen from saved progress and records which level to start from. Start
 * shows the best distance, coins and last level once, and Update refreshes the coins and
 * re-applies the button locks every frame from the "PlayTutorial" and "LAST_LEVEL" preferences.
 * The button handlers only write preferences: "COME_BACK" and "FIRST_LEVEL", plus the tutorial
 * counter in OpenLastLevel. None of them loads a scene. Because Update re-reads the preferences
 * each frame, anything written by these handlers or by another scene shows up on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class SavingData : MonoBehaviour
{
    // TextMeshProUGUI
    public TextMeshProUGUI distanceTextUI;
    public TextMeshProUGUI coinsTextUI;
    public TextMeshProUGUI lastCheckPoint;
    public TextMeshProUGUI lastLevel;
    public int firstLevel;
    /// <summary>
    /// Each entry must have child 0 carrying a Button and an Image, child 1 an Image and child 2 a
    /// TextMeshProUGUI. Entries 0 to 5 unlock at LAST_LEVEL 5, 10, 15, 20, 25 and 30, so six
    /// entries are needed once LAST_LEVEL reaches 30.
    /// </summary>
    public GameObject[] buttonsLevel;
    /// <summary>
    /// Uses the same three-child layout as each buttonsLevel entry. It is unlocked once the saved
    /// tutorial count is above 1.
    /// </summary>
    public GameObject buttonsLevel1;

    public int setLevelTest;

    /// <summary>
    /// Counter kept by this instance that OpenLastLevel adds into the saved tutorial count, so the
    /// step grows with each call.
    /// </summary>
    public int countTutorial;
    /// <summary>
    /// Copy of the "PlayTutorial" preference, reloaded in Start and on every frame in Update.
    /// </summary>
    public int getCountTutorial;

    private void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install shows "0m", "0" coins
        // and last level "0".
        distanceTextUI.text = PlayerPrefs.GetInt("BEST_DISTANCE").ToString("0") + "m";
        coinsTextUI.text = PlayerPrefs.GetInt("COINS").ToString("0");
        lastLevel.text = PlayerPrefs.GetInt("LAST_LEVEL").ToString("0");

        getCountTutorial = PlayerPrefs.GetInt("PlayTutorial");
    }

    private void Update()
    {
        // Change TextMeshProUGUI
        coinsTextUI.text = PlayerPrefs.GetInt("COINS").ToString("0");
        // Reloaded every frame so that a write by OpenLastLevel unlocks the buttons on the next
        // frame without reopening the scene.
        getCountTutorial = PlayerPrefs.GetInt("PlayTutorial");

        // Until the saved count exceeds 1, every level button is locked, including level 1, and
        // the checkpoint label asks for the tutorial.
        if (getCountTutorial <= 1)
        {
            // Disabling the Button component stops clicks while the object stays visible. The 0.2
            // alpha on the images and text only dims the button.
            buttonsLevel1.transform.GetChild(0).gameObject.GetComponent<Button>().enabled = false;
            buttonsLevel1.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
            buttonsLevel1.transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
            buttonsLevel1.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 0.2f);
            lastCheckPoint.GetComponent<TextMeshProUGUI>().text = "Let's play tutorial first ";

            for (int i = 0; i < buttonsLevel.Length; i++)
            {
                buttonsLevel[i].transform.GetChild(0).gameObject.GetComponent<Button>().enabled = false;
                buttonsLevel[i].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                buttonsLevel[i].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                buttonsLevel[i].transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 0.2f);
            }



        }
        else
        {
            // The checks below are not exclusive but cumulative, and each later one overwrites the
            // label and unlocks one more button. For example, with LAST_LEVEL 12, the >= 5 block
            // unlocks entry 0 and dims entries 1 to 5. The >= 10 block then unlocks entry 1, dims
            // entries 2 to 5 and sets the label to Level 10. The >= 15 block does not run.
            if (PlayerPrefs.GetInt("LAST_LEVEL") <= 4)
            {
                // Values of 4 and below, including 0 from a missing key, count as checkpoint Level
                // 1, and only the level-1 button is active.
                lastCheckPoint.GetComponent<TextMeshProUGUI>().text = "Last checkpoint at Level " + 1;
                buttonsLevel1.transform.GetChild(0).gameObject.GetComponent<Button>().enabled = true;
                buttonsLevel1.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                buttonsLevel1.transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                buttonsLevel1.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 1);


                for (int i = 0; i < buttonsLevel.Length; i++)
                {
                    buttonsLevel[i].transform.GetChild(0).gameObject.GetComponent<Button>().enabled = false;
                    buttonsLevel[i].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                    buttonsLevel[i].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                    buttonsLevel[i].transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 0.2f);
                }
            }
            // Nothing here re-dims buttonsLevel1, so it stays as the branch above last left it.
            if (PlayerPrefs.GetInt("LAST_LEVEL") >= 5)
            {
                lastCheckPoint.GetComponent<TextMeshProUGUI>().text = "Last checkpoint at Level " + 5;
                buttonsLevel[0].transform.GetChild(0).gameObject.GetComponent<Button>().enabled = true;
                buttonsLevel[0].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                buttonsLevel[0].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                buttonsLevel[0].transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 1);


                for (int i = 1; i < buttonsLevel.Length; i++)
                {
                    buttonsLevel[i].transform.GetChild(0).gameObject.GetComponent<Button>().enabled = false;
                    buttonsLevel[i].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                    buttonsLevel[i].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                    buttonsLevel[i].transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 0.2f);
                }
            }

            // Each threshold block re-dims every entry after the one it unlocks, so blocks must
            // keep ascending order. A lower block placed after a higher one would lock buttons
            // again.
            if (PlayerPrefs.GetInt("LAST_LEVEL") >= 10)
            {
                lastCheckPoint.GetComponent<TextMeshProUGUI>().text = "Last checkpoint at Level " + 10;
                buttonsLevel[1].transform.GetChild(0).gameObject.GetComponent<Button>().enabled = true;
                buttonsLevel[1].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                buttonsLevel[1].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                buttonsLevel[1].transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 1);

                for (int i = 2; i < buttonsLevel.Length; i++)
                {
                    buttonsLevel[i].transform.GetChild(0).gameObject.GetComponent<Button>().enabled = false;
                    buttonsLevel[i].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                    buttonsLevel[i].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                    buttonsLevel[i].transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 0.2f);
                }
            }

            if (PlayerPrefs.GetInt("LAST_LEVEL") >= 15)
            {
                lastCheckPoint.GetComponent<TextMeshProUGUI>().text = "Last checkpoint at Level " + 15;
                buttonsLevel[2].transform.GetChild(0).gameObject.GetComponent<Button>().enabled = true;
                buttonsLevel[2].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                buttonsLevel[2].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                buttonsLevel[2].transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 1);

                for (int i = 3; i < buttonsLevel.Length; i++)
                {
                    buttonsLevel[i].transform.GetChild(0).gameObject.GetComponent<Button>().enabled = false;
                    buttonsLevel[i].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                    buttonsLevel[i].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                    buttonsLevel[i].transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 0.2f);
                }
            }

            if (PlayerPrefs.GetInt("LAST_LEVEL") >= 20)
            {
                lastCheckPoint.GetComponent<TextMeshProUGUI>().text = "Last checkpoint at Level " + 20;
                buttonsLevel[3].transform.GetChild(0).gameObject.GetComponent<Button>().enabled = true;
                buttonsLevel[3].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                buttonsLevel[3].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                buttonsLevel[3].transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 1);

                for (int i = 4; i < buttonsLevel.Length; i++)
                {
                    buttonsLevel[i].transform.GetChild(0).gameObject.GetComponent<Button>().enabled = false;
                    buttonsLevel[i].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                    buttonsLevel[i].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                    buttonsLevel[i].transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 0.2f);
                }
            }

            if (PlayerPrefs.GetInt("LAST_LEVEL") >= 25)
            {
                lastCheckPoint.GetComponent<TextMeshProUGUI>().text = "Last checkpoint at Level " + 25;
                buttonsLevel[4].transform.GetChild(0).gameObject.GetComponent<Button>().enabled = true;
                buttonsLevel[4].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                buttonsLevel[4].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                buttonsLevel[4].transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 1);

                for (int i = 5; i < buttonsLevel.Length; i++)
                {
                    buttonsLevel[i].transform.GetChild(0).gameObject.GetComponent<Button>().enabled = false;
                    buttonsLevel[i].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                    buttonsLevel[i].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                    buttonsLevel[i].transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 0.2f);
                }
            }

            // The last threshold replaces the checkpoint text and unlocks entry 5. It has no
            // dimming loop because no entry follows it.
            if (PlayerPrefs.GetInt("LAST_LEVEL") >= 30)
            {
                lastCheckPoint.GetComponent<TextMeshProUGUI>().text = "Last Game";
                buttonsLevel[5].transform.GetChild(0).gameObject.GetComponent<Button>().enabled = true;
                buttonsLevel[5].transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                buttonsLevel[5].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                buttonsLevel[5].transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 1);
            }

        }

        
    }

    public void OpenTutorial()
    {
        SceneManager.LoadScene("Tutorial");
    }

    /// <summary>
    /// Called from the "last checkpoint" button. The passed argument is overwritten by the saved
    /// LAST_LEVEL before use.
    /// </summary>
    public void OpenLastLevel(int dificultLevel)
    {
        // Starting with countTutorial at 0 and no saved key, the first call sets countTutorial to
        // 1 and stores 0+1 = 1, which still locks the buttons. Update then reloads that 1. A
        // second call gives countTutorial 2 and stores 1+2 = 3, which unlocks them.
        if (getCountTutorial <= 1)
        {
            countTutorial++;
            getCountTutorial = getCountTutorial + countTutorial;
            PlayerPrefs.SetInt("PlayTutorial", getCountTutorial);
        }

        string strComeBack = "Normal";

        // Every level handler writes the same "Normal" tag.
        PlayerPrefs.SetString("COME_BACK", strComeBack);

        dificultLevel = PlayerPrefs.GetInt("LAST_LEVEL");
        // The starting level becomes the saved last level, for example 12 rather than the unlocked
        // checkpoint 10.
        PlayerPrefs.SetInt("FIRST_LEVEL", dificultLevel);
    }

    /// <summary>
    /// The remaining handlers differ only in the fixed level they store: 1, 5, 10, 15, 20, 25 and
    /// 30. Each ignores its argument.
    /// </summary>
    public void OpenFirstLevel(int dificultLevel)
    {
        string strComeBack = "Normal";

        PlayerPrefs.SetString("COME_BACK", strComeBack);

        dificultLevel = 1;
        PlayerPrefs.SetInt("FIRST_LEVEL", dificultLevel);
    }

    public void OpenFiveLevel(int dificultLevel)
    {
        string strComeBack = "Normal";

        PlayerPrefs.SetString("COME_BACK", strComeBack);

        dificultLevel = 5;
        PlayerPrefs.SetInt("FIRST_LEVEL", dificultLevel);
    }

    public void OpenTenLevel(int dificultLevel)
    {
        string strComeBack = "Normal";

        PlayerPrefs.SetString("COME_BACK", strComeBack);

        dificultLevel = 10;
        PlayerPrefs.SetInt("FIRST_LEVEL", dificultLevel);
    }

    public void OpenFiveteenLevel(int dificultLevel)
    {
        string strComeBack = "Normal";

        PlayerPrefs.SetString("COME_BACK", strComeBack);

        dificultLevel = 15;
        PlayerPrefs.SetInt("FIRST_LEVEL", dificultLevel);
    }

    public void OpenTwentyLevel(int dificultLevel)
    {
        string strComeBack = "Normal";

        PlayerPrefs.SetString("COME_BACK", strComeBack);

        dificultLevel = 20;
        PlayerPrefs.SetInt("FIRST_LEVEL", dificultLevel);
    }

    public void OpenTwentyFiveLevel(int dificultLevel)
    {
        string strComeBack = "Normal";

        PlayerPrefs.SetString("COME_BACK", strComeBack);

        dificultLevel = 25;
        PlayerPrefs.SetInt("FIRST_LEVEL", dificultLevel);
    }

    public void OpenLastGameLevel(int dificultLevel)
    {
        string strComeBack = "Normal";

        PlayerPrefs.SetString("COME_BACK", strComeBack);

        dificultLevel = 30;
        // Stores 30, the level at which Update relabels the checkpoint as "Last Game".
        PlayerPrefs.SetInt("FIRST_LEVEL", dificultLevel);
    }
}
