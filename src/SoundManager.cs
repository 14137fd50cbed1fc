/*
 * Plays the player's run and jump clips through one AudioSource, and on death plays a second
 * AudioSource that is added at runtime and routed to the effect mixer group. PlaySound picks its
 * branch from a string key, and any key other than "RUN" or "JUMP" does nothing.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour
{
	public AudioClip[] soundsRun;
	public AudioClip[] soundJump;
	public AudioClip choosedJump;
	public int soundCountJump;
    public AudioSource audioSource;
	public AudioSource audioSourceDead;

	public AudioMixerGroup audioMixerEffect;


	// Use this for initialization
	void Start () {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update () {
		
 	}

	public void PlaySound(string clips)
	{
		switch(clips)
		{
			case "RUN":
				// RUN always uses the first clip of soundsRun; the clip is reassigned every call,
				// but Play only starts when the source is idle.
				audioSource.clip = soundsRun[0];
				if(!audioSource.isPlaying)
				{
					audioSource.Play();
				}
				break;

			case "JUMP":
				// The integer Random.Range excludes its upper bound, so with three clips the index
				// is 0, 1 or 2.
				soundCountJump = Random.Range(0, soundJump.Length);
				choosedJump = soundJump[soundCountJump];
				audioSource.loop = false;
				audioSource.clip = choosedJump;
				// The jump clip is skipped while the source is still playing anything, including
				// the run clip.
				if(!audioSource.isPlaying)
				{
					audioSource.PlayOneShot(choosedJump);
				}
				break;
		}
	}

	public void deadPlayerSound()
	{

			// Each call adds another AudioSource component, and soundsRun needs at least two
			// entries because the death clip is index 1.
			audioSourceDead = gameObject.AddComponent<AudioSource>();
			audioSourceDead.clip = soundsRun[1];
			audioSourceDead.outputAudioMixerGroup = audioMixerEffect;
			audioSourceDead.playOnAwake = true;
			audioSourceDead.volume = 1;
			audioSourceDead.pitch = 0.8f;
			if(!audioSourceDead.isPlaying)
			{
				audioSourceDead.Play();
			}
	}

	
}
