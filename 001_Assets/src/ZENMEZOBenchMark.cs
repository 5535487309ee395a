/*
 * Debug overlay that lets a tester type a quality level and apply it with a button, and shows
 * frames per second.
 */
using UnityEngine;

public class ZENMEZOBenchMark : MonoBehaviour
{
    private int _CountFrame = 0;
    private int _ShowFrame = 0;
    private float _Frame = 1.0f;

    private string t = "0";

    protected void Awake()
    {
        t = QualitySettings.GetQualityLevel().ToString();
    }
    protected void OnGUI()
    {
        t = GUI.TextField(new Rect(130.0f, 100.0f, 50.0f, 30.0f), t);
        if (GUI.Button(new Rect(10.0f, 100.0f, 100.0f, 30.0f), "Quality Level "))
        {
            int level;
            // Text that is not an integer is ignored, leaving the quality level unchanged.
            if (int.TryParse(t, out level))
            {
                QualitySettings.SetQualityLevel(level);
            }
        }
        GUI.Label(new Rect(Screen.width - 100, 100, 200, 30), (_ShowFrame) + " FPS");
    }
    protected void Update()
    {
        _Frame -= Time.deltaTime;
        ++_CountFrame;
        // Once a second has elapsed, the frame count becomes the shown FPS; for example, 60 frames
        // of about 0.0167 s each use up the timer and display 60.
        if (_Frame <= 0.0f)
        {
            _Frame = 1.0f;
            _ShowFrame = _CountFrame;
            _CountFrame = 0;
        }
    }
};
