// Replacement for the screenshot plug-in: captures the (blank) screen and saves it as a JPG or PNG under the data folder.
using System;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
    public static event Action<Texture2D> OnScreenshotTaken;
    public static event Action<string> OnScreenshotSaved;

    public static void SaveScreenshot(string fileName, string albumName, string fileType)
    {
        var screen = new Texture2D(Screen.width, Screen.height) { name = fileName };
        OnScreenshotTaken?.Invoke(screen);
        string folder = Path.Combine(Application.persistentDataPath, albumName);
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, fileName + "." + fileType);
        File.WriteAllBytes(path, fileType == "png" ? screen.EncodeToPNG() : screen.EncodeToJPG());
        OnScreenshotSaved?.Invoke(path);
    }
}
