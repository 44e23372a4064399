/*
 * Shows a start-of-game consent panel that blocks the menu behind it until the player accepts or
 * rejects personalised ads. Either button stores the choice on the user, in tracking and in
 * PlayerPrefs, hides the panel and then hands input and camera control back to the menu.
 */
using System;
using CalveNor.Shared.Models;
using CalveNor.TalviDex.Trackings;
using UnityEngine;

public class MenuStart : MenuInterfaccia // Classe che gestisce la comparsa del Menu di gioco
{
	public AudioClip debug_UI_AD_PlayMenuFinish;

	/// <summary>
	/// Runs at startup, so the menu is locked before Apri shows the panel; CloseCo is the only
	/// place here that unlocks it.
	/// </summary>
	public void Start()//----------------------------------------------------------FUNZIONI CLASSE [1]--------------------------
	{
		// finché non si risponde il menu dietro non prende input
		ControllerMenu.Instance.isStartGame = true;
		ControllerMenu.Instance.SetInterazioneAttiva(false);
	}

	public override void Apri()
	{
		base.Apri();
		Open();
	}

	internal void Open()
	{
		// Child 0 is the panel shown and hidden by this class; Open and CloseCo both assume it
		// exists.
		transform.GetChild(0).gameObject.SetActive(true);
	}

	public void PlayPressed()
	{
		// The coroutine runs up to its first yield inside StartCoroutine, so the choice is saved
		// and tracked before the sound plays.
		Close(true);
		AudioManager.Instance.Play(debug_UI_AD_PlayMenuFinish);
	}


	public void PlayRejectPressed()
	{
		Close(false);
		AudioManager.Instance.Play(debug_UI_AD_PlayMenuFinish);
	}

	private void Close(bool targetedAds)
	{
		StartCoroutine(CloseCo(targetedAds));
	}

	private System.Collections.IEnumerator CloseCo(bool targetedAds)
	{
		User.instance.targetedAds = targetedAds;
		User.instance.startConsentGivenAt = DateTime.Now;
		User.instance.Save();
		Tracking.instance.TrackStartConsent(targetedAds);
		// Stored as 1 when accepted and 0 when rejected.
		PlayerPrefs.SetInt("personalized_ads_switch", targetedAds ? 1 : 0);

		transform.GetChild(0).gameObject.SetActive(false);
		// Input and the camera switch are handed back one frame after the panel is hidden.
		yield return null;
		ControllerMenu.Instance.isStartGame = false;
		ControllerMenu.Instance.SetInterazioneAttiva(true);
		if (ControllerMenu.Instance.cameraController != null)
		{
			ControllerMenu.Instance.cameraController.SwitchType(Eclissi.Shared.CameraLooking.Controller.CameraSwitchType.SmoothEaseInOut);
		}

	}
}
