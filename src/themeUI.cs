/*
 * Animates menu UI colors. Update ping-pongs the button between two colors, and a coroutine
 * started with 1 s keeps blending the background into randomly chosen entries of backgroundColors,
 * which must not be empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class themeUI : MonoBehaviour
{
    public Image background;
    public Image button;
    public Color[] bankColors;
    public List<Color> backgroundColors = new List<Color>();
    float t;
    public Color startButton;
    public Color endButton;
    public float durationButton;

    void Start()
    {
        StartCoroutine("ChangeColorAfterTime", 1.0F);
    }

    // Update is called once per frame
    void Update()
    {
        // PingPong runs from 0 up to durationButton and back, and dividing by it gives 0 to 1;
        // with a duration of 2 at time 3, t is 0.5.
        t = Mathf.PingPong(Time.time, durationButton) / durationButton;
        button.color = Color.Lerp(startButton, endButton, t);

    }


    // Method to delay the change in color
    IEnumerator ChangeColorAfterTime(float delayTime)
    {
        // Start with a random color
        Color currentBgColor = backgroundColors[Random.Range(0, backgroundColors.Count)];

        background.color = currentBgColor;

        // Each pass draws any index, because the integer Random.Range excludes Count; drawing the
        // current color leaves the background unchanged for that second.
        while (true)
        {
            // Change color at the specified interval
            Color nextBgColor = backgroundColors[Random.Range(0, backgroundColors.Count)];


            for (float t = 0; t < delayTime; t += Time.deltaTime)
            {
                // The blend lasts delayTime seconds, and the next pass starts from the color just
                // reached.
                background.color = Color.Lerp(currentBgColor, nextBgColor, t / delayTime);
                yield return null;
            }
            currentBgColor = nextBgColor;
        }
    }
}
