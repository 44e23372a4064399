/*
 * Fills a tutorial video panel from one Gioco: its icon goes to three images, its name and
 * background image are set, and its tutorial video URL starts streaming. Chiudi stops the player
 * after the base close.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuTutorialVideo : MenuInterfaccia
{
	public Image immagineBanner;
	public Image immagineBannerMirror;
	public Image immagineMaschera;
	public RawImage backgroundImage;
	public Traduzione_UI gameName;
	public VideoStreaming videoStreaming;

	public void Initialize(Gioco gioco)
	{
		immagineBanner.sprite = gioco.iconaGioco;
		immagineBannerMirror.sprite = gioco.iconaGioco;
		immagineMaschera.sprite = gioco.iconaGioco;
		gameName.ForceSet(gioco.tradGiocoNome.parola, false);
		backgroundImage.texture = gioco.imgSfondo.texture;
		videoStreaming.Open(gioco.VideoTutorial.videoUrl);
	}

	public override void Chiudi()
	{
		base.Chiudi();
		videoStreaming.ClosePlayer();
	}
}
