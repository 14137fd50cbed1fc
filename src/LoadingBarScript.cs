/*
 * Runs the transition into the next scene. goLoading, also called when Space is released, or
 * goTutorial hides the side panels, fades in the background, plays the start sound and fades out
 * the background sound. It then starts LoadNewScene, which loads the chosen scene asynchronously
 * and shows progress on the slider and text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class LoadingBarScript : MonoBehaviour
{
    /// <summary>
    /// Set by goLoading and goTutorial and never cleared here, so once a load starts, later calls
    /// return at once.
    /// </summary>
    bool loadScene = false;
    public string LoadingSceneName;
    public string LoadingSceneTutorial;
    public TextMeshProUGUI loadingText;
    public Slider sliderBar;
    public int getTutorial;

    public GameObject rightSideUi;
    private Animator rsAnimator;

    public GameObject leftSideUi;
    private Animator lsAnimator;

    public GameObject loadingBackground;
    private Animator lbAnimator;

    // Start is called before the first frame update
    void Start()
    {
        rsAnimator = rightSideUi.gameObject.GetComponent<Animator>();
        lsAnimator = leftSideUi.gameObject.GetComponent<Animator>();
        lbAnimator = loadingBackground.gameObject.GetComponent<Animator>();
        backSoundSource = backsound.GetComponent<AudioSource>();
        startGameSoundSource = startGameSound.GetComponent<AudioSource>();

        sliderBar.gameObject.SetActive(false);
        getTutorial = PlayerPrefs.GetInt("PlayTutorial");
    }

    bool goAnim = false;
    float timerAnim;
    public GameObject backsound;
    private AudioSource backSoundSource;
    /// <summary>
    /// While fading, it drops by 100 per second and is written straight to the volume; the fade
    /// stops at -60, so starting from 1 it takes 0.61 seconds.
    /// </summary>
    public float fadeOutSoundTimer;
    bool fadeOutSound;
    public GameObject startGameSound;
    private AudioSource startGameSoundSource;

    // Update is called once per frame
    void Update()
    {
        // Re-read every frame, so goLoading chooses the scene from the current stored value.
        getTutorial = PlayerPrefs.GetInt("PlayTutorial");

        if(fadeOutSound)
        {
            fadeOutSoundTimer -= Time.deltaTime*100f;
            backSoundSource.volume = fadeOutSoundTimer;
            if(fadeOutSoundTimer <= -60f)
            {
                fadeOutSoundTimer = -60f;
                fadeOutSound = false;
            }
        }

        if (Input.GetKeyUp(KeyCode.Space) && (loadScene == false))
        {
            goLoading();
        }
    }

    IEnumerator LoadNewScene(string sceneName)
    {
        // Loading begins one second after the animations and the start sound begin.
        yield return new WaitForSeconds(1);
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);

        while (!async.isDone)
        {
            sliderBar.gameObject.SetActive(true);
            // Async load progress stays at 0.9 until the scene activates, so dividing by 0.9 maps
            // it to 0..1; for example, 0.45 shows as 50%.
            float progress = Mathf.Clamp01(async.progress / 0.9f);
            sliderBar.value = progress;

            float valueLoading = progress * 100;
            loadingText.text = valueLoading.ToString("0") + "%";
            yield return null;
        }
    }

    private void animation()
    {
        lsAnimator.SetBool("Hide", true);
        lsAnimator.SetBool("Show", false);

        rsAnimator.SetBool("Hide", true);
        rsAnimator.SetBool("Show", false);

        lbAnimator.SetBool("FadeIn", true);
        lbAnimator.SetBool("FadeOut", false);
    }

    void sound()
    {

    }

    /// <summary>
    /// Sets loadScene after starting the fade and sound; a press while a load is under way does
    /// nothing.
    /// </summary>
    public void goLoading()
    {
        if (loadScene) return;
        fadeOutSound = true;

        animation();
        startGameSoundSource.playOnAwake = true;
        startGameSoundSource.Play();
        loadScene = true;
        loadingText.text = "0 %";

        // GetInt returns 0 for a missing key, so with no stored value, or any value of 1 or less,
        // the tutorial scene loads.
        if (getTutorial <= 1)
        {
            StartCoroutine(LoadNewScene(LoadingSceneTutorial));
        }
        else
        {
            StartCoroutine(LoadNewScene(LoadingSceneName));
        }
    }

    public void goTutorial()
    {
        if (loadScene) return;
        fadeOutSound = true;

        animation();
        startGameSoundSource.playOnAwake = true;
        startGameSoundSource.Play();
        loadScene = true;
        loadingText.text = "0 %";

        StartCoroutine(LoadNewScene(LoadingSceneTutorial));
    }
}
