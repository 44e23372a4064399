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
			videoPlayer.Play();
			eventoOnPlay.Invoke();
		}
	}
}
