/*
 * Manages AdMob ads through a single shared instance. A startup coroutine waits, fires a
 * pre-initialization event, then marks the manager ready; after that, interstitials can be
 * requested per placement with Await, are kept in a dictionary, and each is shown once through
 * ShowInterstitial. A bottom banner and an app-open ad are managed here as well. Every load or
 * show path first checks CheckAd and the removed-ads flag, so nothing happens before
 * initialization, while a missing connection is simulated, or after RimuoviAds.
 */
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

    /// <summary>
    /// adMostrati is incremented here only when a shown interstitial is closed, not when it fails.
    /// </summary>
    [HideInInspector] public int rewardedAdMostrati;
	[HideInInspector] public int adMostrati;

    //Callback utilizzate per i rewarded ad
    private Action callbackSuccessoRewardedAd, callbackFallimentoRewardedAd;
    private bool initialized;

    public const string INTERSTITIAL = "interstitial";
    public const string INTERSTITIAL_AD_BREAK = "interstitial_ad_break";
    private const string BANNER = "banner";
    private const string POSIZIONAMENTO_CARICAMENTO = "loading";
    // Codice d'errore "nessuna pubblicità caricata", gestito da chi chiede di mostrarla
    private const string CODICE_NESSUN_AD = "-5201";

    [Tooltip("Il pannello dei dati dell'ad break, nascosto quando l'ad break finisce")]
    public GameObject adBreak_AdsData;

    [HideInInspector] public bool pauseBackgroundAD;

    /// <summary>
    /// Loaded interstitials are keyed by placement, which is also the ad unit ID passed to the load
    /// call. An entry is removed as soon as it is shown, so each loaded ad is shown at most once.
    /// </summary>
    private readonly Dictionary<string, InterstitialAd> interstitialCaricati = new Dictionary<string, InterstitialAd>();
    /// <summary>
    /// Static, so a size set with SetBannerSize applies to the next ShowBanner call, not to a
    /// banner already on screen.
    /// </summary>
    private static AdSize dimensioneBanner = AdSize.Banner;
    private BannerView banner;
    private string posizionamentoInMostra;

    public static bool HasInitialized => Instance != null && Instance.initialized;

    public bool IsShowing { get; private set; }

    /// <summary>
    /// True only while an interstitial requested with the "loading" placement is on screen.
    /// </summary>
    public bool IsShowingWhileLoading => IsShowing && posizionamentoInMostra == POSIZIONAMENTO_CARICAMENTO;

    public static bool IsLoaded(string posizionamento) {
        // False when there is no instance, nothing was loaded for the placement, or the loaded ad
        // reports it can no longer be shown.
        return Instance != null && Instance.interstitialCaricati.TryGetValue(posizionamento, out var ad) && ad.CanShowAd();
    }

    /// <summary>
    /// Chiede una pubblicità interstitial per il posizionamento: quando arriva resta pronta da mostrare
    /// </summary>
    public void Await(string posizionamento) {
        if (!CheckAd() || adRimossi) return;

        // The placement string is used as the ad unit ID. A later successful load for the same
        // placement replaces the dictionary entry.
        InterstitialAd.Load(posizionamento, new AdRequest(), (ad, errore) => {
            if (errore != null || ad == null) {
                Debug.Log($"[ADS] {posizionamento} non caricato: {errore}");
                return;
            }
            interstitialCaricati[posizionamento] = ad;
        });
    }

    /// <summary>
    /// Mostra l'interstitial del posizionamento se è caricato; il callback riceve se è stato mostrato e, se no,
    /// "Error=...,Code=..."
    /// </summary>
    public static void ShowInterstitial(Action<bool, string> callback, string posizionamento, string posizionamentoAd = null) {
        // Without a ready ad, the callback gets false and "Error=No ad loaded for
        // <placement>,Code=" followed by CODICE_NESSUN_AD, and nothing is shown.
        if (!IsLoaded(posizionamento)) {
            callback?.Invoke(false, $"Error=No ad loaded for {posizionamento},Code={CODICE_NESSUN_AD}");
            return;
        }

        var manager = Instance;
        var ad = manager.interstitialCaricati[posizionamento];
        // Removed before showing so the same ad cannot be shown twice; another Await is needed to
        // have one ready again.
        manager.interstitialCaricati.Remove(posizionamento);
        // IsShowing stays true until one of the two handlers below runs.
        manager.IsShowing = true;
        manager.posizionamentoInMostra = posizionamento;
        ad.OnAdFullScreenContentClosed += () => {
            manager.IsShowing = false;
            manager.adMostrati++;
            ad.Destroy();
            // On success, the second argument is posizionamentoAd when given, otherwise the
            // placement. For example, ShowInterstitial(cb, INTERSTITIAL, INTERSTITIAL_AD_BREAK)
            // reports "interstitial_ad_break".
            callback?.Invoke(true, posizionamentoAd ?? posizionamento);
        };
        ad.OnAdFullScreenContentFailed += errore => {
            manager.IsShowing = false;
            ad.Destroy();
            callback?.Invoke(false, $"Error={errore.GetMessage()},Code={CODICE_NESSUN_AD}");
        };
        ad.Show();
    }

    public void ShowBanner() {
        if (!CheckAd() || adRimossi) return;

        // Only one banner exists at a time: any previous one is destroyed before the new
        // BannerView is built at the bottom with the current static size.
        DestroyBanner();
        banner = new BannerView(BANNER, dimensioneBanner, AdPosition.Bottom);
        banner.OnBannerAdLoadFailed += errore => Debug.Log($"[ADS] banner non caricato: {errore}");
        banner.LoadAd(new AdRequest());
    }

    public static void SetBannerSize(AdSize dimensione) {
        dimensioneBanner = dimensione;
    }

    public static void DestroyBanner() {
        if (Instance == null || Instance.banner == null) return;

        Instance.banner.Destroy();
        Instance.banner = null;
    }

    /// <summary>
    /// Elimina tutte le pubblicità (banner e interstitial caricati)
    /// </summary>
    public static void DestroyAll() {
        if (Instance == null) return;

        DestroyBanner();
        // An interstitial already on screen was removed from the dictionary by ShowInterstitial,
        // so it is not destroyed here.
        foreach (var ad in Instance.interstitialCaricati.Values) ad.Destroy();
        Instance.interstitialCaricati.Clear();
    }

    public bool adsWhereShownBefore {
        get {
            // True whenever ads are not removed; with ads removed, true only if at least one
            // rewarded ad was shown. For example, adRimossi true and rewardedAdMostrati 0 give
            // false.
            bool ret = (adRimossi ? false : true) || rewardedAdMostrati > 0;

            // A simulated missing connection forces false regardless of the counters.
            if (simulaConnessioneAssente)
                ret = false;

            return ret;
        }
    }

    // Gli ads si inizializzano da soli all'avvio della scena; poi si carica l'app open ad, mostrato al ritorno nell'app
    private IEnumerator Start() {
        // Unity runs Start as a coroutine, so the app-open ad is created and loaded only after
        // initialization finishes. It is skipped when ads are removed or the connection is
        // simulated as missing.
        yield return InitializeCo();
        if (!CheckAd() || adRimossi) yield break;

        new CalveNor.Shared.Ads.AdMob.AppOpenAdManager().Initialize();
        CalveNor.Shared.Ads.AdMob.AppOpenAdManager.instance.LoadAd();
    }

    public IEnumerator InitializeCo() {
		// One frame, then two waits of delayInizializzazione around the event. With a delay of
		// 1.5, the event fires after about 1.5 s and initialized turns true after about 3 s.
		yield return null;
		yield return new WaitForSeconds(delayInizializzazione);
		eventoPreInizializzazione.Invoke();
		yield return new WaitForSeconds(delayInizializzazione);

		// Leaving without setting initialized keeps CheckAd false, so every later load and show
		// returns early.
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
        // Only sets the flag. Later Await, ShowBanner and Start calls stop early, while ads
        // already loaded or on screen are left to DestroyAll or DestroyBanner.
        adRimossi = true;
    }
}
