/*
 * Plays gameplay or game-over music on one AudioSource, choosing each frame from the died flag of
 * the player's PlayerMotor, which Start caches.
 */
using UnityEngine;

public class MusicTheme : MonoBehaviour
{
    public AudioClip gamePlayMusic;

    public AudioClip gameOverMusic;

    public AudioSource audioSource;

    public UnityEngine.Audio.AudioMixerGroup audioMixerMusic;

    public GameObject player;

    private PlayerMotor _player;

    // Start is called before the first frame update
    void Start()
    {
        _player = player.GetComponent<PlayerMotor>();
        // Replaces any Inspector-assigned source with this object's own AudioSource.
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_player.died)
        {
            audioSource.clip = gameOverMusic;
            // Play runs only when the source is silent, so a clip restarts after it ends instead
            // of every frame.
            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }
        }
        else
        {
            audioSource.clip = gamePlayMusic;
            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }
        }
    }
}
