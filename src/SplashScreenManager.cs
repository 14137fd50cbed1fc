/*
 * Shows the splash screen for timerLoad seconds, then switches the fade animator from fading out
 * to fading in and loads the GameMenu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreenManager : MonoBehaviour
{

	public float timerLoad;
	float timerLoading;

	public GameObject fadeBackground;
	Animator fadeAnimator;
	// Use this for initialization
	void Start()
	{
		fadeBackground.SetActive(true);
		fadeAnimator = fadeBackground.gameObject.GetComponent<Animator>();
		fadeAnimator.SetBool("FadeIn", false);
		fadeAnimator.SetBool("FadeOut", true);
	}

	// Update is called once per frame
	void Update()
	{
		timerLoading += Time.deltaTime;
		if(timerLoading >= timerLoad)
		{
			fadeAnimator.SetBool("FadeIn", true);
			fadeAnimator.SetBool("FadeOut", false);
		
			// The extra half second lets the fade play before the scene changes; with timerLoad 3
			// the menu loads at 3.5 s.
			if(timerLoading >= timerLoad + 0.5f)
			{
				SceneManager.LoadScene("GameMenu");
			}
		}
	}
}
