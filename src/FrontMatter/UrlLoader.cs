using UnityEngine;

namespace FrontMatter
{
    /// <summary>
    /// Opens an url, or a relative path (e.g. "en/0_terms") as its page in StreamingAssets
    /// </summary>
    public class UrlLoader
    {
        public static readonly UrlLoader Instance = new UrlLoader();

        public void openUrl(string link)
        {
            Application.OpenURL(link.Contains("://") ? link : "file://" + Application.streamingAssetsPath + "/" + link + ".html");
        }
    }
}
