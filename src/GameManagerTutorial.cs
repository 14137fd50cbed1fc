/*
 * Runs the tutorial scene. It starts frozen behind the start panel until yesTutorial resumes time
 * and fades the screen out. When the player dies, it spawns the death effects. One second later it
 * saves PlayTutorial as 2 and shows the end panel behind a fade.
 */
using UnityEngine;

public class GameManagerTutorial : MonoBehaviour {

	// Use this for initialization

    public GameObject startUI, gameOverUI;
    public GameObject fadeBackground;
    Animator fadeAnimator;

    public GameObject deadEffectPlayer_1, deadEffectPlayer_2;
    public float timeDeadEffect;

    GameObject player;
    PlayerMotor _player;

    int hasLearned;

    void Start () {
        startUI.SetActive(true);

        fadeBackground.SetActive(true);
        fadeAnimator = fadeBackground.gameObject.GetComponent<Animator>();
        fadeAnimator.SetBool("FadeIn", true);
        fadeAnimator.SetBool("FadeOut", false);

        // Play stays frozen until yesTutorial sets the time scale back to 1.
        Time.timeScale = 0f;

        player = GameObject.FindGameObjectWithTag("Player");
        _player = player.GetComponent<PlayerMotor>();

        timeDeadEffect = 0f;

        gameOverUI.SetActive(false);
    }

    private void Update()
    {

        if (_player.died)
        {
            timeDeadEffect += Time.deltaTime;

            // With no other guard, the effect pair spawns on every frame of the first 0.1 seconds
            // of death.
            if (timeDeadEffect < .1f)
            {
                DeadEffect();
            }
            else if (timeDeadEffect >= 1f)
            {
                hasLearned = 2;
                PlayerPrefs.SetInt("PlayTutorial", hasLearned);

                TutorialPanel();
                // Held at 1 so this branch repeats on every later frame while the player stays
                // dead.
                timeDeadEffect = 1f;
            }
        }
        else
        {
            // Resets the timer whenever the player is alive, so each death starts the sequence
            // from zero.
            timeDeadEffect = 0;
        }
    }

    void DeadEffect()
    {
        Instantiate(deadEffectPlayer_1, player.transform.position, Quaternion.identity);
        Instantiate(deadEffectPlayer_2, player.transform.position, Quaternion.identity);
    }

    public void TutorialPanel()
    {
        /*close panel fade*/
        fadeAnimator.SetBool("FadeIn", true);
        fadeAnimator.SetBool("FadeOut", false);

        /*Tutorial panel*/
        gameOverUI.SetActive(true);
    }

    public void yesTutorial()
    {
        Time.timeScale = 1f;
        startUI.SetActive(false);

        /*close panel fade*/
        fadeAnimator.SetBool("FadeIn", false);
        fadeAnimator.SetBool("FadeOut", true);
    }

}
