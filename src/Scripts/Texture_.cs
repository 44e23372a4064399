using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Le texture scaricate da internet
/// </summary>
public static class Texture_
{
    /// <summary>
    /// Scarica l'immagine all'indirizzo e la mette nella RawImage; se non si scarica la RawImage resta com'è
    /// </summary>
    public static void Carica(RawImage rawImage, string url)
    {
        UnityWebRequest richiesta = UnityWebRequestTexture.GetTexture(url);
        richiesta.SendWebRequest().completed += _ =>
        {
            if (richiesta.result == UnityWebRequest.Result.Success && rawImage != null)
                rawImage.texture = DownloadHandlerTexture.GetContent(richiesta);
            else
                Debug.Log("[Texture_] " + url + ": " + richiesta.error);
        };
    }
}
