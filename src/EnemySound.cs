/*
 * Plays one randomly chosen hit sound at a random pitch on an AudioSource added at start and
 * routed through the given mixer group. It then removes its own object after one second.
 */
using UnityEngine;
using UnityEngine.Audio;

public class EnemySound : MonoBehaviour
{
    private AudioClip ChoosedSoundEnemy;
    
    public AudioSource audioSourceEnemy;
    public AudioClip[] hitEnemySounds;
    private int soundCount;
    public AudioMixerGroup audioEffectMaster;
    void Start()
    {
        // GetComponent returns the first AudioSource on the object, which is the newly added one
        // only if none existed before.
        gameObject.AddComponent<AudioSource>();
        audioSourceEnemy = gameObject.GetComponent<AudioSource>();
        audioSourceEnemy.outputAudioMixerGroup = audioEffectMaster;
        audioSourceEnemy.volume = 0.25f;
        hitEnemySound();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void hitEnemySound()
    {
        // The integer Random.Range excludes the maximum, so any index of hitEnemySounds can be
        // picked and none is out of range; the array must not be empty.
        soundCount = Random.Range(0, hitEnemySounds.Length);
        ChoosedSoundEnemy = hitEnemySounds[soundCount];
        audioSourceEnemy.clip = ChoosedSoundEnemy;
        audioSourceEnemy.playOnAwake = true;
        audioSourceEnemy.loop = false;
        audioSourceEnemy.pitch = Random.Range(0.7f, 1.2f);
        if (!audioSourceEnemy.isPlaying)
        {
            audioSourceEnemy.Play();
        }
        // Clips longer than one second are cut off when the object is destroyed.
        Destroy(gameObject, 1f);
    }
}
