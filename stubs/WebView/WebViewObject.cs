// Stand-in for unity-webview's WebViewObject (gree/unity-webview plugin): keeps the values set; no web view is shown and no page is loaded.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);

    bool visibility;
    string url;
    Vector2 center;
    Vector2 scale;

    public void Init(
        Callback cb = null,
        Callback err = null,
        Callback httpErr = null,
        Callback ld = null,
        Callback started = null,
        Callback hooked = null,
        Callback cookies = null,
        bool transparent = false,
        bool zoom = true,
        string ua = "",
        int radius = 0,
        int androidForceDarkMode = 0,
        bool enableWKWebView = true,
        int wkContentMode = 0,
        bool wkAllowsLinkPreview = true,
        bool wkAllowsBackForwardNavigationGestures = true,
        bool separated = false)
    {
        // No page is ever loaded, so none of the callbacks is ever called.
    }

    public void SetVisibility(bool v) => visibility = v;

    public void SetCenterPositionWithScale(Vector2 center, Vector2 scale)
    {
        this.center = center;
        this.scale = scale;
    }

    // Keeps the address; nothing is fetched, so no load callback comes.
    public void LoadURL(string url) => this.url = url;

    /// <summary>The address last loaded (the host reads it: nothing is shown).</summary>
    public string Url => url;

    public void Close()
    {
        visibility = false;
        url = null;
    }
}
