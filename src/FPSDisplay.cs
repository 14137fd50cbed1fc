/*
 * Shows a smoothed frame time and FPS in the top-left corner, in text sized to the screen height.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    
    void Update()
    {
        // This is an exponential moving average, with each frame moving it 10% toward the new
        // value. Unscaled time keeps it independent of timeScale.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        // The height is 2% of the screen in integer maths; for example, 1080 gives 21 pixels,
        // which is also the font size.
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        // For example, a deltaTime of 0.02 shows "20.0 ms (50 fps)".
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }

}
