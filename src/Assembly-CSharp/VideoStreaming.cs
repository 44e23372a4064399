using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoStreaming : MonoBehaviour
{
	public bool onStart;

	public bool usaAudio;

	public Texture thumbnail;

	public int timeOutRichiestaConnessione;

	public float delay;

	public AudioSource audioSource;

	public UnityEvent eventoOnPlay;

	public RawImage rawImage;

	public RawImage thumbnailRawImage;

	public VideoPlayer videoPlayer;

	[SerializeField]
	private bool inspector_bottone_29;

	[ReadOnly]
	public bool inizializzato;

	private Coroutine coroutinePlay;

	private NetworkManager networkManager;

	[ReadOnly]
	[SerializeField]
	private bool isInizializzando;

	/// <summary>
	/// Prepara il video perché venga mostrato nella rawImage attraverso la render texture data
	/// </summary>
	public void Inizializza(RenderTexture renderTexture)
	{
		rawImage.texture = renderTexture;
		Inizializza();
	}

	/// <summary>
	/// Mostra la thumbnail finché il video non parte; se onStart il video parte subito
	/// </summary>
	public void Inizializza()
	{
		if (thumbnailRawImage != null) thumbnailRawImage.texture = thumbnail;
		inizializzato = true;

		if (onStart)
		{
			if (thumbnailRawImage != null) thumbnailRawImage.gameObject.SetActive(false);
			videoPlayer.Play();
			eventoOnPlay.Invoke();
		}
	}

	/// <summary>
	/// Apre il player e vi carica il video dell'url
	/// </summary>
	public void Open(string url)
	{
		gameObject.SetActive(true);
		CaricaVideo(url);
	}

	/// <summary>
	/// Ferma il video e il suo caricamento; la thumbnail torna visibile
	/// </summary>
	public void ClosePlayer()
	{
		if (coroutinePlay != null) StopCoroutine(coroutinePlay);
		// The handle is cleared so a later ClosePlayer never stops a coroutine that has already
		// ended.
		coroutinePlay = null;
		isInizializzando = false;
		videoPlayer.Stop();
		if (thumbnailRawImage != null) thumbnailRawImage.gameObject.SetActive(true);
	}

	/// <summary>
	/// Carica il video dall'url: la thumbnail resta finché il video non è pronto (al più timeOutRichiestaConnessione
	/// secondi, se dato), poi dopo delay il video parte
	/// </summary>
	public void CaricaVideo(string url)
	{
		// Stops any earlier PlayCo first, so two loads never run on the same player and
		// isInizializzando starts clean.
		ClosePlayer();
		videoPlayer.source = VideoSource.Url;
		videoPlayer.url = url;
		coroutinePlay = StartCoroutine(PlayCo());
	}

	private IEnumerator PlayCo()
	{
		isInizializzando = true;
		videoPlayer.Pause();
		// Uses unscaled time, so the timeout still runs out when timeScale is 0; with
		// timeOutRichiestaConnessione at 0 or less the wait has no limit.
		float limite = Time.unscaledTime + timeOutRichiestaConnessione;
		yield return new WaitUntil(() => videoPlayer.isPrepared || (timeOutRichiestaConnessione > 0 && Time.unscaledTime > limite));
		isInizializzando = false;
		// On timeout the video does not start, the thumbnail stays visible and eventoOnPlay is not
		// raised.
		if (!videoPlayer.isPrepared) yield break;

		// The delay is in real seconds and is not affected by timeScale.
		yield return new WaitForSecondsRealtime(delay);
		if (thumbnailRawImage != null) thumbnailRawImage.gameObject.SetActive(false);
		videoPlayer.Play();
		eventoOnPlay.Invoke();
	}
}
