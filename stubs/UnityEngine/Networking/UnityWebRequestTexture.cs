// Stand-in for Unity's UnityEngine.Networking.UnityWebRequestTexture and DownloadHandlerTexture (Unity engine): the image is really downloaded; nothing decodes it, the texture is a blank placeholder.
namespace UnityEngine.Networking
{
    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() };
        }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D m_Texture;

        // A blank 2x2 texture once an image has been downloaded; none before.
        public Texture2D texture => m_Texture ??= text.Length > 0 ? new Texture2D(2, 2) : null;

        public static Texture2D GetContent(UnityWebRequest www) => ((DownloadHandlerTexture)www.downloadHandler).texture;
    }
}
