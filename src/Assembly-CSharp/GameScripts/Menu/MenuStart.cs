using UnityEngine;

public class MenuStart : MenuInterfaccia // Classe che gestisce la comparsa del Menu di gioco
{
	public void Start()//----------------------------------------------------------FUNZIONI CLASSE [1]--------------------------
	{
	}

	internal void Open()
	{
		transform.GetChild(0).gameObject.SetActive(true);
	}

	public void PlayPressed()
	{
		Close(true);
		AudioManager.Instance.debug_UI_AD_PlayMenuFinish.Play2D();
	}


	public void PlayRejectPressed()
	{
		Close(false);
		AudioManager.Instance.debug_UI_AD_PlayMenuFinish.Play2D();
	}

	private void Close(bool targetedAds)
	{
		StartCoroutine(CloseCo(targetedAds));
	}

	private System.Collections.IEnumerator CloseCo(bool targetedAds)
	{
		GameModeSolitaire gm = (GameModeSolitaire)DataManager.Instance.gameMode;
		gm.targetedAdsAnswer = targetedAds;
		gm.targetedAdsAnswerSaved = false;
		DataManager.Instance.Save();

		transform.GetChild(0).gameObject.SetActive(false);
		yield return null;
		AudioManager.Instance.tutorial = 0;
		AudioManager.Instance.Gioca();
		GameModeSolitaire.Instance.ginocchi = false;
		GameModeSolitaire.Instance.flusso = false;
		LevelSolitaire.Instance.mostraNomeGioco(1f);
		TrofeoManager.Instance.Login();
		if (CameraMenu.Instance != null)
		{
			CameraMenu.Instance.DoMenuGiocatore(false, false);
		}

	}
}
