using System;
using System.Collections;
using System.IO;
using UnityEngine;

// screenshot of the game, saved in the app's data folder
public class ZENMEZOCaptureScreen : MonoBehaviour
{
    public void Capture()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        StartCoroutine(SaveScreen());
    }

    IEnumerator SaveScreen()
    {
        // Waiting for the end of the frame makes the capture hold the fully rendered frame.
        yield return new WaitForEndOfFrame();
        string name = "zenmezo_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png";
        // On mobile, CaptureScreenshot takes a bare file name and writes it under
        // persistentDataPath.
        string file = Application.isMobilePlatform ? name : Path.Combine(Application.persistentDataPath, name);
        ScreenCapture.CaptureScreenshot(file);
        ZENMEZOGame.GetInstance().ShowNotify("บันทึกภาพหน้าจอแล้ว");
    }
}
