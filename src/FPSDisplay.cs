/*
 * Draws a smoothed frame time and frame rate as text in the top-left corner of the screen.
 */
using UnityEngine;
public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Update()
    {
        // Moving average that shifts 10% toward each new frame time: from 0.020 s, a 0.030 s frame
        // gives 0.021 s.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width;
        int h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        // The text height is 2% of the screen height, so 21 px on a 1080 px screen.
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.000f, 0.000f, 0.5f, 1f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
