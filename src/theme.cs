/*
 * Recolors the world as the run progresses. Update derives a palette index, themeColor, from
 * GameManager's difficulty level and distance, and copies the sun's color to a second light. The
 * ChangeColorAfterTime coroutine, started with 15 s, keeps blending camera background, fog,
 * ground, obstacle, dust and sun colors toward the entry at that index. The six color lists are
 * read at the same index, so each needs an entry for every index used, up to 6.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class theme : MonoBehaviour
{
    GameManager gmScript;
    GameObject cam;
    Camera CameraObj;
    public Material mtlGround_;
    public Material mtlDust;
    public Material mtlGroundObs;
    public Light lightDirectional;
    public Light lightDirectionalObject;

    public Color[] bankColors;
    public List<Color> camColor = new List<Color>();
    public List<Color> fogColor = new List<Color>();
    public List<Color> groundColor = new List<Color>();
    public List<Color> sunColor = new List<Color>();
    public List<Color> dustColor = new List<Color>();
    public List<Color> groundObsColor = new List<Color>();

    float t;

    float timeChange;
    float maxChange;
    public int themeColor;
    float timerChangeColor;

    void Start()
    {
        cam = GameObject.FindGameObjectWithTag("MainCamera");
        CameraObj = cam.GetComponent<Camera>();

        // GameManager must sit on the same GameObject as this script.
        gmScript = transform.GetComponent<GameManager>();
        StartCoroutine("ChangeColorAfterTime", 15.0F);
    }


    void Update()
    {
        // Copied every frame so the second light follows the sun's blend.
        lightDirectionalObject.color = lightDirectional.color;


        // Up to level 4 the palette is 0, and it switches to 4 once the distance reaches 80.
        if (gmScript.dificultLevel <= 4)
        {
            themeColor = 0;
            if (gmScript.countDistance >= 80)
            {
                themeColor = 4;
            }
        }

        // Each later switch needs that exact level plus a distance threshold; level 9 at distance
        // 550 picks 2. Nothing resets themeColor, so it keeps its last value between these levels.
        if (gmScript.dificultLevel == 9 && gmScript.countDistance >= 550)
        {
            themeColor = 2;
        }

        if (gmScript.dificultLevel == 14 && gmScript.countDistance >= 2120)
        {
            themeColor = 1;
        }

        if (gmScript.dificultLevel == 19 && gmScript.countDistance >= 3900)
        {
            themeColor = 3;
        }

        if (gmScript.dificultLevel == 24 && gmScript.countDistance >= 5900)
        {
            themeColor = 5;
        }
        if (gmScript.dificultLevel == 29 && gmScript.countDistance >= 8400)
        {
            themeColor = 6;
        }
    }

    // Method to delay the change in color
    IEnumerator ChangeColorAfterTime(float delayTime)
    {
        // The first palette is applied directly to camera, fog, ground and obstacles, while sun
        // and dust keep their current colors until the first blend.
        Color currentColor = camColor[themeColor];
        Color currentFogColor = fogColor[themeColor];
        Color currentGroundColor = groundColor[themeColor];
        Color currentSunColor = sunColor[themeColor];
        Color currentDustColor = dustColor[themeColor];
        Color currentGroundObs = groundObsColor[themeColor];

        CameraObj.backgroundColor = currentColor;
        RenderSettings.fogColor = currentFogColor;
        mtlGround_.color = currentGroundColor;
        mtlGroundObs.color = currentGroundObs;

        // Each pass reads themeColor once before blending, so a change made by Update mid-blend
        // waits until the current 15-second blend ends.
        while (true)
        {
            // Change color at the specified interval
            Color nextColor = camColor[themeColor];
            Color nextFogColor = fogColor[themeColor];
            Color nextGroundColor = groundColor[themeColor];
            Color nextSunColor = sunColor[themeColor];
            Color nextDustColor = dustColor[themeColor];
            Color nextGroundObs = groundObsColor[themeColor];

            // t / delayTime rises from 0 toward 1; with 15 s, t 7.5 blends halfway. The loop stops
            // just short of 1, and the next pass starts at the target.
            for (float t = 0; t < delayTime; t += Time.deltaTime)
            {
                CameraObj.backgroundColor = Color.Lerp(currentColor, nextColor, t / delayTime);
                RenderSettings.fogColor = Color.Lerp(currentFogColor, nextFogColor, t / delayTime);
                mtlGround_.color = Color.Lerp(currentGroundColor, nextGroundColor, t / delayTime);
                lightDirectional.color = Color.Lerp(currentSunColor, nextSunColor, t / delayTime);
                mtlDust.color = Color.Lerp(currentDustColor, nextDustColor, t / delayTime);
                mtlGroundObs.color = Color.Lerp(currentGroundObs, nextGroundObs, t / delayTime);
                yield return null;
            }
            // The reached targets become the start of the next pass; if themeColor has not
            // changed, that pass blends each color into itself.
            currentColor = nextColor;
            currentFogColor = nextFogColor;
            currentGroundColor = nextGroundColor;
            currentSunColor = nextSunColor;
            currentDustColor = nextDustColor;
            currentGroundObs = nextGroundObs;
        }
    }
}
