/*
 * Trigger that slows time to 0.3 when the player enters, then marks the player as died.
 */
using UnityEngine;

public class slowTime : MonoBehaviour
{
    public float timerSlow;
    public bool slowPlay;
    private GameObject player;
    private PlayerMotor _player;

    void Start()
    {
        player = GameObject.FindWithTag("Player");
        _player = player.GetComponent<PlayerMotor>();

        timerSlow = 0f;
    }

    void Update()
    {
        if(slowPlay == true)
        {
            Time.timeScale = 0.3f;

            timerSlow += Time.deltaTime;
            // deltaTime is scaled, so 0.2 at a time scale of 0.3 is about 0.67 real seconds.
            // Setting the timer to 2 keeps this branch true on later frames.
            if (timerSlow >= 0.2f)
            {
                Time.timeScale = 1;
                timerSlow = 2f;
                _player.died = true;
            }
        }
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            slowPlay = true;
            timerSlow = 0f;
        }
    }

    
}
