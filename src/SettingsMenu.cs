/*
 * Drives the main menu's panels and audio and graphics settings through flags that public button
 * handlers set and Update polls every frame. The show and hide methods only flip flags for the
 * settings, level, store and character panels. Update turns the flags into Play, Hide and Stop
 * animator bools, and moves each panel to sibling index 5 to bring it forward or to 0 to send it
 * back. Volume changes go to the mixers at once, but are written to preferences only on the next
 * Update after SaveSettings. The graphics dropdown is forced to match the saved "Graphic" value on
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using TMPro;



public class SettingsMenu : MonoBehaviour
{
    public AudioMixer audioMixer;
    public AudioMixer audioEffect;

    public GameObject settingsPanel;
    public GameObject musicSliderPanel;
    public GameObject effectSliderPanel;
    private Slider musicSlider;
    private Slider effectSlider;

    private Animator animSettingsMenu;
    public bool settingsShow;
    public bool settingsHide;

    // save volume audio
    public float volumeSave;
    public float volumeEffectSave;
    public bool saved; 

    public GameObject levelPage;
    private Animator animLevelPage;

    public bool levelShow;
    public bool levelHide;

    public GameObject storePage;
    private Animator animStorePage;

    public bool storeShow;
    public bool storeHide;

    public GameObject characterPage;
    private Animator animCharacterPage;

    public bool characterShow;
    public bool characterHide;

    // ads 
    public GameObject adsButton;

    //Graphic Setting
    public TMP_Dropdown dropdown;
    /// <summary>
    /// Mirrors the dropdown index handed to QualitySettings.SetQualityLevel.
    /// </summary>
    public int setGraphic = 2;

    private void Start()
    {
        // Resets the time scale to 1 in case a previous scene left it changed, for example at the
        // 0.3 that slowTime sets.
        Time.timeScale = 1;
        // settingPanel
        animSettingsMenu = settingsPanel.GetComponent<Animator>();
        animLevelPage = levelPage.GetComponent<Animator>();
        animStorePage = storePage.GetComponent<Animator>();
        animCharacterPage = characterPage.GetComponent<Animator>();

        musicSlider = musicSliderPanel.GetComponent<Slider>();
        effectSlider = effectSliderPanel.GetComponent<Slider>();
        Default();
    }

    void Default()
    {
        // A missing key reads as 0, so both sliders start at 0 on a fresh install.
        musicSlider.value = PlayerPrefs.GetFloat("volumeMain");
        effectSlider.value = PlayerPrefs.GetFloat("volumeEffect");
    }

    void Update()
    {
        // Only saved values 0, 1 and 2 are mirrored. Any other value leaves the dropdown as it is.
        if(PlayerPrefs.GetInt("Graphic") == 0)
        {
            dropdown.value = 0;
        }

        if (PlayerPrefs.GetInt("Graphic") == 1)
        {
            dropdown.value = 1;
        }

        if(PlayerPrefs.GetInt("Graphic") == 2)
        {
            dropdown.value = 2;
        }

        // Level
        if (levelShow == true)
        {
            animLevelPage.SetBool("Play", true);
            animLevelPage.SetBool("Hide", false);
            animLevelPage.SetBool("Stop", false);
            levelPage.transform.SetSiblingIndex(5);
        }else if (storeShow == true)
        {
            animStorePage.SetBool("Play", true);
            animStorePage.SetBool("Hide", false);
            animStorePage.SetBool("Stop", false);
            storePage.transform.SetSiblingIndex(5);
        }

        // The character page has no Stop bool and is not tied to the level and store chain.
        if (characterShow == true)
        {
            animCharacterPage.SetBool("Play", true);
            animCharacterPage.SetBool("Hide", false);
            characterPage.transform.SetSiblingIndex(5);
        }

        if (settingsShow == true)
        {
            
                animSettingsMenu.SetBool("Play", true);
                animSettingsMenu.SetBool("Stop", false);        
                animSettingsMenu.SetBool("Hide", false);
            
                settingsPanel.transform.SetSiblingIndex(5);
        }

        // The hide blocks run after the show blocks. If a show flag and its hide flag are both
        // true, the hide values are the last written in that frame.
        if (settingsHide == true)
        {
            settingsPanel.transform.SetSiblingIndex(0);

            animSettingsMenu.SetBool("Play", false);
            animSettingsMenu.SetBool("Stop", false);
            animSettingsMenu.SetBool("Hide", true);
        }

        if (levelHide == true)
        {
            levelPage.transform.SetSiblingIndex(0);

            animLevelPage.SetBool("Play", false);
            animLevelPage.SetBool("Hide", true);
            animLevelPage.SetBool("Stop", false);
        }

        if (storeHide == true)
        {
            storePage.transform.SetSiblingIndex(0);

            animStorePage.SetBool("Play", false);
            animStorePage.SetBool("Hide", true);
            animStorePage.SetBool("Stop", false);
       
        }

        if (characterHide == true)
        {
            
            
            characterPage.transform.SetSiblingIndex(0);
            animCharacterPage.SetBool("Play", false);
            animCharacterPage.SetBool("Hide", true);
        }

        // save 
        if (saved == true)
        {

            PlayerPrefs.SetFloat("volumeMain", volumeSave);
            PlayerPrefs.SetFloat("volumeEffect", volumeEffectSave);
            
            PlayerPrefs.SetInt("Graphic", dropdown.value);

            Debug.Log("Saved");

            PlayerPrefs.Save();

            saved = false;
        }
    }

    /// <summary>
    /// Sets the mixer's exposed "volumeMain" parameter at once. volumeSave holds the value until a
    /// save writes it.
    /// </summary>
    public void SetVolume(float volume)
    {
        audioMixer.SetFloat("volumeMain", volume);
        volumeSave = volume;

        musicSlider.value = volume;
    }

    public void SetVolumeEffect(float volumeEffects)
    {
        audioEffect.SetFloat("volumeEffect", volumeEffects);
        volumeEffectSave = volumeEffects;

        effectSlider.value = volumeEffectSave;
    }

    public void SaveSettings()
    {
        saved = true;
        settingsMenuHide();
   
    }

    /// <summary>
    /// Reloads the sliders from the last saved values and hides the panel.
    /// </summary>
    public void CancelSettings()
    {
        Default();
        settingsMenuHide();
    }

    /// <summary>
    /// Opening settings marks the level and store pages to hide and the character page to hide.
    /// </summary>
    public void settingsMenuShow()
    {

        settingsShow = true;
        settingsHide = false;

        levelShow = false;
        storeShow = false;

        levelHide = true;
        storeHide = true;

        characterPageHide();
    }

    /// <summary>
    /// Closing settings, or the level or store page, brings the character page back.
    /// </summary>
    public void settingsMenuHide()
    {
       
            settingsHide = true;
            settingsShow = false;

         characterPageShow();
    }

    public void levelPageShow()
    {
        // Ignored while settings are showing, so the level and store pages cannot open on top of
        // them.
        if (settingsShow == false)
        {
            levelShow = true;
            levelHide = false;

            storeShow = false;
            storeHide = true;

            characterPageHide();
        }
        
    }

    public void levelPagelHide()
    {
        
        levelHide = true;
        levelShow = false;
        characterPageShow();
    }

    public void storePageShow()
    {
        if (settingsShow == false)
        {
            storeShow = true;
            storeHide = false;

            levelShow = false;
            levelHide = true;

           characterPageHide();
        }
        
    }

    public void storePageHide()
    {
       
        storeHide = true;
        storeShow = false;
            characterPageShow();
    }

    public void characterPageShow()
    {
        // Only flips the flags when the page is not already shown.
        if (characterShow == false)
        {
            characterShow = true;
            characterHide = false;
        }
    }

    public void characterPageHide()
    {
      
            characterShow = false;
            characterHide = true;

        
    }

    /// <summary>
    /// Writes "Graphic" immediately. Otherwise the next Update would reset the dropdown to the old
    /// saved value.
    /// </summary>
    public void setGraphicQuality()
    {
        setGraphic = dropdown.value;

        QualitySettings.SetQualityLevel(setGraphic);
        PlayerPrefs.SetInt("Graphic", setGraphic);
    }

    // reset saving data
    public void ResetData()
    {
        // Removes every preference key, including the progress, coins and tutorial count that
        // SavingData reads.
        PlayerPrefs.DeleteAll();
    }
}
