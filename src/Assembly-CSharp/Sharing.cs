/*
 * Shares Screenshot.jpg, capturing it first only when it is missing from the persistent data path
 * and otherwise sharing the stored file.
 */
using System.IO;
using UnityEngine;
using EasyMobile;

public class Sharing : MonoBehaviour 
{
    public void Share()
    {
        if (!File.Exists(Application.persistentDataPath+"/Screenshot.jpg"))
        {
            ScreenshotSharing.CaptureAndShareScreenshot("Screenshot.jpg", "", "");
        }
        else
        {
            ScreenshotSharing.ShareScreenshot("Screenshot.jpg", "", "");
        }
    }
}
