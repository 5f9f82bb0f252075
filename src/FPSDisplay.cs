/*
 * Draws a smoothed frame time and frame rate in a box at the top-left of the screen. Update blends
 * each unscaled frame delta into deltaTime. Start sizes the box and the font from the screen
 * height and gives the box a white background. OnGUI formats the reading and draws it on every GUI
 * pass.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    private Rect rect;
    private GUIStyle style;
    private Texture2D texture;

    void Update()
    {
        // Moving average where each frame moves 10% of the way to the new delta; for example, an
        // average of 0.020 and a frame of 0.030 gives 0.021.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void Start()
    {
        int w = Screen.width/4, h = Screen.height;
        style = new GUIStyle();
        rect = new Rect(0, 0, w, h*2/50);
        
        style.alignment = TextAnchor.UpperLeft;
        // The font is 1/25 of the screen height, the same as the box height, so the text fills one
        // box line.
        style.fontSize = h*2/ 50 ;
        style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);
		
        texture = new Texture2D(1, 1);
        style.normal.background = texture;

        texture.SetPixel(1,1,Color.white);
        texture.Apply();

    }

    void OnGUI()
    {
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Box(rect, text, style);
    }
}
