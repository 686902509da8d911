/*
 * Shows a smoothed frame time and frame rate in the screen's top-left corner.
 */
using UnityEngine;

//FPS를 알려줌
public class FPSDisplay : MonoBehaviour
{
    float deltaTime;

    void Update()
    {
        // Each frame moves the average 10% toward that frame's unscaled time, so pausing doesn't
        // skew it: an average of 0.020 and a 0.030 frame give 0.021.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();
        Rect rect = new Rect(0, 0, w, h * 2 / 100);

        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = Shared.GetColor(GameManager.BulletColor.green);

        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);

        GUI.Label(rect, text, style);
    }
}
