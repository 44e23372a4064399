/*
 * A single more-games card: it shows a game's title and thumbnail, builds video URLs under the
 * configured server path, and pauses or resumes its VideoPlayer when MoreGames moves it out of or
 * into view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class SchedaMoreGames : MonoBehaviour {
    private static string URL_BASE => AppSetting.Local.MoreGames.Server.value +
        "/Videos/More%20games/Clip%20promozionali/Android/";
    private static string URL_VIDEO => URL_BASE + "{0}/{1}.mp4";
    /// <summary>
    /// Thumbnails are looked up by bundle ID, while URL_VIDEO uses the GameObject name for both
    /// folder and file.
    /// </summary>
    private static string URL_THUMBNAIL => URL_BASE + "{0}/Thumbnail.png";

    public Text scrittaTitolo;
    public VideoPlayer videoPlayer;
    public VideoStreaming videoStreaming;
    public RawImage rawImage;
    public ApriLinkUrl scriptLinkUrl;

    [ReadOnly] public bool isPlaying;
    [HideInInspector] public bool wasPlaying;

    public void Inizializza(GiocoMoreGames gioco) {
        scrittaTitolo.text = gioco.titoloGioco;
        videoPlayer.url = Application.platform == RuntimePlatform.IPhonePlayer ? gioco.linkIOS : gioco.linkAndroid;

        Texture_.Carica(rawImage, string.Format(URL_THUMBNAIL, gioco.bundleId));
    }

    public void InizializzaVideo() =>
        videoStreaming.CaricaVideo(string.Format(URL_VIDEO, gameObject.name, gameObject.name));

    public void Riprendi() {
        if (wasPlaying && videoPlayer.isPrepared && !isPlaying) videoPlayer.Play();
    }

    public void Pausa() {
        // wasPlaying keeps the state at pause time; Riprendi restarts only if the card was playing
        // then, the clip is prepared and it is not already playing.
        wasPlaying = isPlaying;

        if (isPlaying) videoPlayer.Pause();
    }
}
