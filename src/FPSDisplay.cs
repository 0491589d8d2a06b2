/*
 * Caps the frame rate at 60 and draws a smoothed frame time and fps in the top-left corner. Update
 * keeps a moving average of Time.deltaTime, which OnGUI converts to text.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0;
    Rect rect;
    GUIStyle style;
    int w, h;


    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    // Use this for initialization
    void Start()
    {

        w = Screen.width;
        h = Screen.height;
        style = new GUIStyle();
        style.alignment = TextAnchor.UpperLeft;
        // Integer math, e.g. a 1080 px screen gives 2160/100 = 21.
        style.fontSize =h * 2 / 100 ;
        style.normal.textColor = Color.white;
        rect = new Rect(0, 0, w, h * 2 / 100);

    }

    // Update is called once per frame
    void Update()
    {
        // Moves 10% toward the new frame time, e.g. average 0.016 and frame 0.026 give 0.017.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    string text;
    float msec;
    float fps;

    void OnGUI()
    {
        msec = deltaTime * 1000.0f;
        fps  = 1.0f / deltaTime;
        text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
