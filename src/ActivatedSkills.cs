/*
 * Shows a skill-unlocked popup once the GameManager on the same object reaches difficulty level 10
 * or 20 and the matching show flag is set. After one second of game time it pauses the game
 * through Time.timeScale, fades the background in, picks which of two icons is visible and fills
 * the title and description. closeNotif undoes all of this and clears both flags, so each popup
 * stays up only until it is dismissed.
 */
using UnityEngine;
using TMPro;

public class ActivatedSkills : MonoBehaviour
{
    bool closeNotification;
    public bool showNotification;
    public bool showNotification2;
    public GameObject notificationWingsActivated;
    public TextMeshProUGUI Title, Description;
    GameManager gmScript;
    public GameObject fadeBackground;
    Animator fadeAnimator;
    float timerShow;
    /// <summary>
    /// Starts with the popup hidden and the fade background active but fading out, the same
    /// animator state closeNotif returns to.
    /// </summary>
    void Start()
    {
        notificationWingsActivated.SetActive(false);
        gmScript = transform.GetComponent<GameManager>();
        fadeBackground.SetActive(true);
        fadeAnimator = fadeBackground.gameObject.GetComponent<Animator>();
        fadeAnimator.SetBool("FadeIn", false);
        fadeAnimator.SetBool("FadeOut", true);
    }

    void Update()
    {
        
        if (gmScript.dificultLevel == 10)
        {
            if (showNotification) { 
                timerShow += Time.deltaTime;
                // Once timeScale is 0, Time.deltaTime is 0, so the timer stops growing and this
                // branch runs again every frame until closeNotif resets the timer to 0.
                if(timerShow >= 1){
                    showNotif();
                    // Child 1 of the panel holds two icons: level 10 shows the first, level 20 the
                    // second.
                    notificationWingsActivated.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(true);
                    notificationWingsActivated.transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(false);
                    Title.text = "Magic Boot Activated!";
                    Description.text = "Tap continuously to fly, after 5x taps you will fall.";
                    timerShow = 2;
                }
            }
        }
        if (gmScript.dificultLevel == 20)
        {
            if (showNotification2) {
                timerShow += Time.deltaTime;

                if (timerShow >= 1) { 
                    showNotif();
                    notificationWingsActivated.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(false);
                    notificationWingsActivated.transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(true);
                    Title.text = "Wings Activated!";
                    Description.text = "Tap continuously to fly as high as you can.";
                }
            }
        }
    }
    public void showNotif()
    {
        Time.timeScale = 0;
        notificationWingsActivated.SetActive(true);
        fadeAnimator.SetBool("FadeIn", true);
        fadeAnimator.SetBool("FadeOut", false);
    }
    public void closeNotif()
    {
        timerShow = 0;
        gmScript.countPaused = false;
        showNotification = false;
        showNotification2 = false;
        fadeAnimator.SetBool("FadeIn", false);
        fadeAnimator.SetBool("FadeOut", true);
        Time.timeScale = 1;
        notificationWingsActivated.SetActive(false);

    }
}
