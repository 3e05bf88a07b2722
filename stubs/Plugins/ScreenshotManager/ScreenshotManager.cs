// Stand-in for the ScreenshotManager plugin: there is no renderer, so a screenshot is a blank screen-sized PNG saved under the persistent data folder; ScreenshotFinishedSaving is raised when it is written.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
    public static event Action ScreenshotFinishedSaving;

    /// <summary>Saves the screen to albumName/fileName_time.png, with removeCanvas hidden while it is taken.</summary>
    public static IEnumerator Save(string fileName, string albumName = "MyScreenshots", bool callEndOfFrame = false, Canvas removeCanvas = null)
    {
        bool wasEnabled = removeCanvas != null && removeCanvas.enabled;
        if (removeCanvas != null) removeCanvas.enabled = false;
        if (callEndOfFrame || removeCanvas != null) yield return new WaitForEndOfFrame();
        string folder = Path.Combine(Application.persistentDataPath, albumName);
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, fileName + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".png");
        File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
        if (removeCanvas != null) removeCanvas.enabled = wasEnabled;
        Application.Device("Screenshot saved " + path);
        if (ScreenshotFinishedSaving != null) ScreenshotFinishedSaving();
    }
}
