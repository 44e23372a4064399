// Stand-in for EasyMobile's ScreenshotSharing (Easy Mobile plugin): saves the screenshot file; no share sheet is shown.
using System.IO;
using UnityEngine;

namespace EasyMobile
{
    public static class ScreenshotSharing
    {
        // Saves a screenshot as persistentDataPath/filename, then shares it.
        public static void CaptureAndShareScreenshot(string filename, string message, string subject)
        {
            // Nothing is rendered, so the screenshot is an empty file.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), new byte[0]);
            ShareScreenshot(filename, message, subject);
        }

        // Shares the saved screenshot persistentDataPath/filename; there is no share sheet to show it in.
        public static void ShareScreenshot(string filename, string message, string subject)
        {
        }
    }
}
