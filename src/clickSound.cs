/*
 * Gives a button its own click sound. Start adds an AudioSource routed to groupEffect and hooks
 * the Button's onClick, which plays clickButton as a one-shot so rapid clicks can overlap. It
 * needs a Button on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class clickSound : MonoBehaviour
{
    public AudioClip clickButton;
    public AudioMixerGroup groupEffect;
    public AudioSource audioSource;
    private Button button;


    void Start()
    {
      
        gameObject.AddComponent<AudioSource>();
        audioSource = GetComponent<AudioSource>();
        audioSource.clip = clickButton;
        audioSource.outputAudioMixerGroup = groupEffect;
        audioSource.playOnAwake = false;

        button = transform.GetComponent<Button>();
        button.onClick.AddListener(() => { clickedSound(); });
    }

    void Update()
    {
        
    }

    void clickedSound(){
        audioSource.PlayOneShot(clickButton);
    }
}
