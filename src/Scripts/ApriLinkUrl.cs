/*
 * Opens a web link suited to the running platform. ApriLink hands OpenUrl either the single url
 * or, when diversificaUrl is set, the Android or iOS address. OpenUrl opens it on Android through
 * a VIEW intent with the BROWSABLE category, and on iPhone through Application.OpenURL. On any
 * other platform neither method does anything.
 */
using UnityEngine;
using System;

public class ApriLinkUrl : MonoBehaviour
{
    [EnableIf(EnableIfType.IsAndroidPlatform)]
    public string url;

    [Header("Handle an AndroidUrl / IOSUrl / MacUrl / PCUrl")]
    public bool diversificaUrl;

    [EnableIf(nameof(diversificaUrl))]
    public string urlAndroid;

    [EnableIf(nameof(diversificaUrl))]
    public string urlIOS;

    /// <summary>
    /// Apertura del link
    /// </summary>
    public void ApriLink()
    {
        if (diversificaUrl)
        {
            // With diversificaUrl on, only Android and iPhone have a case, so the link opens on no
            // other platform.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    OpenUrl(urlAndroid);
                    break;
                case RuntimePlatform.IPhonePlayer:
                    OpenUrl(urlIOS);
                    break;
            }
        }
        else
        {
            OpenUrl(url);
        }
    }


    /// <summary>
    /// Apertura relativo
    /// </summary>
    /// <param name="url">Parametro del link da aprire</param>
    private void OpenUrl(string url)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                AndroidJavaObject context = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                // The intent is built and started inside runOnUiThread, so startActivity runs on
                // the Android UI thread rather than on Unity's thread.
                context.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", "android.intent.action.VIEW", new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("parse", url));
                    intent.Call<AndroidJavaObject>("addCategory", "android.intent.category.BROWSABLE");
                    context.Call("startActivity", intent);
                }));
                break;
            case RuntimePlatform.IPhonePlayer:
                Application.OpenURL(url);
                break;
        }
    }
}
