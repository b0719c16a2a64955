/*
 * Saves a screen capture named fileName inside Application.persistentDataPath when MakeScreenshot
 * is called.
 */
using System.IO;
using UnityEngine;

public class ScreenShotController : MonoBehaviour
{
    public string fileName = "screenshot.png";

    public void MakeScreenshot()
    {
        ScreenCapture.CaptureScreenshot(Path.Combine(Application.persistentDataPath, fileName));
    }
}
