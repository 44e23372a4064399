// Stand-in for EasyMobile's ScreenshotSharing (Easy Mobile plugin): saves the screenshot file and records each share; no share sheet is shown.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace EasyMobile
{
    public static class ScreenshotSharing
    {
        static readonly List<string> s_Shared = new List<string>();

        static ScreenshotSharing()
        {
            Frames.ResetHooks += s_Shared.Clear;
        }

        /// <summary>The shares asked for, in order, as "path | message | subject".</summary>
        public static IReadOnlyList<string> Shared => s_Shared;

        // Saves a screenshot as persistentDataPath/filename, then shares it.
        public static void CaptureAndShareScreenshot(string filename, string message, string subject)
        {
            // Nothing is rendered, so the screenshot is an empty file.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), new byte[0]);
            ShareScreenshot(filename, message, subject);
        }

        // Shares the saved screenshot persistentDataPath/filename: the share is recorded, there is no share sheet to show it in.
        public static void ShareScreenshot(string filename, string message, string subject)
        {
            s_Shared.Add(Path.Combine(Application.persistentDataPath, filename) + " | " + message + " | " + subject);
        }
    }
}
