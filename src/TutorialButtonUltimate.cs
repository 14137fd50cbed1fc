/*
 * Tutorial trigger that shows the ultimate button and halves game speed while the player is inside
 * its collider. It restores normal speed when the player leaves, but the button stays visible.
 */
using UnityEngine;

public class TutorialButtonUltimate : MonoBehaviour {
    public GameObject buttonUltimate;
    bool timeSlow;
    float timerSlow;
	// Use this for initialization
	void Start () {
        buttonUltimate.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
		if(timeSlow)
        {
        }
	}

    public void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "Player")
        {
            buttonUltimate.gameObject.SetActive(true);
            // Halving Time.timeScale also halves scaled Time.deltaTime, so every deltaTime-driven
            // timer and movement runs at half speed.
            Time.timeScale = 0.5f;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Time.timeScale = 1.0f;
        }
    }
}
