using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using GoogleMobileAds.Api;

public class AdManager : Singleton<AdManager> {
    [Tooltip("L'evento viene invocato prima dell'inizializzazione degli ads"), Header("Settings")]
    public UnityEvent eventoPreInizializzazione;
    [Tooltip("Il tempo da aspettare tra la chiamata dell'evento prima dell'inizializzazione e l'inizializzazi" +
        "one effettiva")]
    public float delayInizializzazione;
    [Tooltip(
        "Google ADMOB: Android application ID, saved in the AndroidManifest.xml. \nExample: ca-app-pub-XXXXXX" +
        "XXXXXXXXXXX~2222222222"),]
    public string gameIdAndroid;
    [Tooltip(
        "Google ADMOB: iOS application ID, saved in the info.plist. \nExample: ca-app-pub-XXXXXXXXXX" +
        "XXXXXXX~1111111111"),]
    public string gameIdApple;
    [Tooltip("Set it to true while testing. Hola")]
    public bool testMode;
    [Tooltip("Questo flag è usato per simulare che la connessione sia assente. In questo caso non vengono" +
        "mostrati i NoAds Popups, non vengono chiamati i callback di unity, e gli ADS non vengono mostrati")]
    public bool simulaConnessioneAssente;

    [Header("ADS")]
    [Tooltip("Azzeccare a partire da quale numero di ads deve apparire la pubblicità")]
    public bool adRimossi;

    [SerializeField, Space, HeaderStackable("inspector_header_35")]
    private bool inspector_header_35;

    [HideInInspector] public int rewardedAdMostrati;
	[HideInInspector] public int adMostrati;

    //Callback utilizzate per i rewarded ad
    private Action callbackSuccessoRewardedAd, callbackFallimentoRewardedAd;
    private bool initialized;

    public bool adsWhereShownBefore {
        get {
            bool ret = (adRimossi ? false : true) || rewardedAdMostrati > 0;

            if (simulaConnessioneAssente)
                ret = false;

            return ret;
        }
    }

    public IEnumerator InitializeCo() {
		yield return null;
		yield return new WaitForSeconds(delayInizializzazione);
		eventoPreInizializzazione.Invoke();
		yield return new WaitForSeconds(delayInizializzazione);

		if (simulaConnessioneAssente)
			yield break;

        initialized = true;
    }

    public void ShowAd(Action<bool, string> callback) {
        if (!CheckAd())
            throw new Exception("Provare a mostrare un ad quando non ne è stato caricato nessuno.");
    }

    public bool CheckAd() {
        return initialized && !simulaConnessioneAssente;
    }

    /// <summary>
    /// Se la connessione è assente o non ci sono NoAds Popups da mostrare, non fa nulla
    /// </summary>
    internal void ShowNoAdsPopupIfRequired() {

    }

    #region unity ads callbacks. Notare che è uguale la logica con ad mob
    public void OnUnityAdsDidError(string message) {
        Debug.LogError("********** [Hey code review] Unity ads error: " + message);
    }

    public void OnUnityAdsDidStart(string placementId) {
    }
    #endregion

    public void RimuoviAds() {
        adRimossi = true;
    }
}
