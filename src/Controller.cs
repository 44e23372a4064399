/*
 * Coordinates one round trip from the game menu into a game scene and back, plus the score/turn
 * HUD and interstitial ad decisions around it. A game is chosen with SelezionaScena, then
 * ActivateSelectedSceneCo turns its scene on or instantiates its prefab. Victories and
 * single-player finishes end in ShowMenuAfterGame. Closing goes through CloseSceneCo, which may
 * end in TryShowAdCo and its callback OnShowAdFinished. enteredMenuAt is shared timing state: it
 * is Infinity while a game runs, so TracciaFinePartita records each game's end once. The flags
 * isLoadingScena, closingScene and animatingGameFinished drop calls that arrive while the matching
 * coroutine is still running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using CalveNor.TalviDex;
using CalveNor.TalviDex.Model;
using CalveNor.TalviDex.Models;
using CalveNor.TalviDex.Torneo;
using CalveNor.TalviDex.Trackings;
using SKUnityToolkit.SerializableDictionary.Runtime;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Other code here reaches this object as Controller.Instance, a member that Controller does not
/// declare itself, so it comes from the Singleton base.
/// </summary>
public class Controller : Singleton<Controller>
{
    [Header("Debug + Settings")]
    [ToggleBottone]
    public bool CPU = true; // Disattivo gioco vs PC
    /// <summary>
    /// Set by GiocoPlayerVSCPU. Its ToString() name is the difficulty label that OpenMenuPlayMode
    /// and GiocoPlayerVSCPU store for tracking.
    /// </summary>
    [EnableIf("CPU")] public Difficolta impostazioneDifficolta = Difficolta.Medio; // per scegliere la difficoltà della CPU

    [Header("Ads")]
    public bool removeAds;
    /// <summary>
    /// Running win totals per colour. AssegnaPuntoVittoria increments them, and AttivaMenu redraws
    /// them without animation.
    /// </summary>
    [Space(5)] public int redWinsCount;
    public int blueWinsCount;
    /// <summary>
    /// Compared against the PremiumGamesThreshold setting: while the threshold is greater than or
    /// equal to this value, IsPremiumGame and OnEnterGame treat premium games as locked.
    /// </summary>
    [ReadOnly] public int accensioni = 0;

    public float volumeMusica = 0.2f;

    [Header("Oggetti interni")]
    public ControllerMenu controllerMenu;
    public GameObject UI;
    /// <summary>
    /// Shown together with UI_gruppoUscita by CloseSceneCo and AttivaMenu, and hidden by
    /// DisattivaMenu. MettiUIPunteggio* moves it.
    /// </summary>
    public GameObject UI_gruppoPunteggio; //Tiene il punteggio e le luci del turnio
    /// <summary>
    /// ShowUIPunteggio keeps exactly one of this and UI_gruppoPunteggioTwo active; HideUIPunteggio
    /// turns both off.
    /// </summary>
    public GameObject UI_gruppoPunteggioSingle; //Tiene il punteggio e le luci del turnio
    public GameObject UI_gruppoPunteggioTwo; //Tiene il punteggio e le luci del turnio
    public GameObject UI_gruppoUscita;
    /// <summary>
    /// Anchor objects whose localPosition the MettiUI* methods copy onto the score and exit groups.
    /// </summary>
    public RectTransform posizionePunteggioInAlto;
    public RectTransform posizionePunteggioInBasso;
    public RectTransform posizionePunteggioInCentro;
    public RectTransform posizioneEsciInAlto;
    public RectTransform posizioneEsciInBasso;
    public RectTransform posizioneEsciInCentro;
    public TMP_Text scrittaPuntiROSSO;
    public TMP_Text scrittaPuntiBLU;
    public TMP_Text scrittaPuntiSingle;
    public GameObject turnoGiocatoreRosso;
    public GameObject turnoGiocatoreRossoBlocco;
    public GameObject turnoGiocatoreBlu;
    public GameObject turnoGiocatoreBluBlocco;
    public GameObject vittoriaBlu;
    public GameObject vittoriaRossa;
    public GameObject vittoriaNone;
    /// <summary>
    /// Disabled by AttivaLoaderImmediatamente and DisattivaMask2D, and re-enabled by
    /// DisattivaLoaderImmediatamente and AttivaMask2D.
    /// </summary>
    public RectMask2D mascheraScrollView;
    public AudioSource suonoVittoria;
    public Cooldown cooldown; //Allatto pratico è la manopola
    public FasciaPunteggi fasciaPunteggi;
    public GameObject gamesContainer;
    public GameObject singleGamesContainer;


    public GameObject loading;
    public GameObject pulsanteRimuoviAd;
    public GameObject pulsanteGrazieDellAcquisto;
    /// <summary>
    /// Invoked by CloseSceneCo after the game scene is removed and the menu is brought back, and
    /// before any ad attempt.
    /// </summary>
    public UnityEvent callbackScenaChiusa;
    public GameObject toastUscita;
    public GameObject menuScrollView;
    public GameObject menuOpzioni;
    public GameObject menuSuggerimento;
    public GameObject menuGiocoSelezionato;
    public CrossPromotion crossPromotion;
    public GameObject scrollViewLogo;

    public TopBar topBar;
    
    public Color coloreRosso;
    public Color coloreBlu;

    /// <summary>
    /// Either the scene object taken from giocoSelezionato.scenaDaAttivare or a fresh instance of
    /// its prefabScena. CloseSceneCo destroys an instance but only deactivates a scene object.
    /// </summary>
    [ReadOnly]public GameObject scenaAttiva;

    /// <summary>
    /// Must be set through SelezionaScena before OpenMenuPlayMode, AttivaScenaSelezionata,
    /// GameFinishedSingle or OpenAppStore run, because each of them dereferences it.
    /// </summary>
    [ReadOnly] public Gioco giocoSelezionato;
    public GameObject menu;
    public BottoneGiocoContainer gameButtonsContainer;
    public BottoneGiocoContainer singleGameButtonsContainer;
    [SerializeField][ButtonInspector()] private bool inspector_bottone_43;
    /// <summary>
    /// Stays -1 until OnEnterGame loads the stored session count.
    /// </summary>
    private int previousSessionCountOnEnterGame = -1;
    /// <summary>
    /// True while GameFinishedCommonCo runs. A second finish arriving during that time is ignored,
    /// including its callback.
    /// </summary>
    bool animatingGameFinished = false;
    
    private static readonly bool SCROLL_VIEW_LOGO_ENABLED = false;
    
    
    /// <summary>
    /// Maps Rosso and Blu to the inspector colours; any other value yields black.
    /// </summary>
    public Color PrendiColoreGiocatore(Giocatore giocatore)
    {
        switch (giocatore)
        {
            case Giocatore.Rosso:
                return coloreRosso;
            case Giocatore.Blu:
                return coloreBlu;
        }

        return Color.black;
    }

    
    /// <summary>
    /// Minimum gap between house interstitials: 300 s, that is five minutes.
    /// </summary>
    private const float HOUSE_AD_INTERSTITIAL_INTERVAL = 300f;
    /// <summary>
    /// A house interstitial also needs 120 s to have passed since lastInterstitialAt.
    /// </summary>
    private const float HOUSE_AD_INTERSTITIAL_DELAY_AFTER_START = 120f;
    /// <summary>
    /// Time.time of the last AdMob interstitial that OnShowAdFinished reported as shown.
    /// InitializeCo also stamps it once the tutorial is handled, so the first interval counts from
    /// there. It starts at 0, which measures from app start.
    /// </summary>
    [SerializeField][ReadOnly] private float lastInterstitialAt = 0;
    /// <summary>
    /// Stamped only when a house interstitial actually returns an ad.
    /// </summary>
    private float lastInterstitialHouseAdAt = 0;

    /// <summary>
    /// Cleared at each scene activation and set by VictoryCo on a red or blue win. While true,
    /// ChiudiScena does nothing. It also picks "win"/"loss" and the ad event labels.
    /// </summary>
    [ReadOnly] public bool vinto = false;
    /// <summary>
    /// Set by GameFinishedSingle on a single-player win; OnShowAdFinished consumes it once by
    /// reshowing the menu and clearing it.
    /// </summary>
    private bool showMenuNextLevel;
    private bool isLoadingScena;
    /// <summary>
    /// ApplicationTime.Value at the moment play begins, after the loading waits. It is the base for
    /// game durations.
    /// </summary>
    private double playStartedAt;
    private string trackingDifficulty;
    private int trackingLevelNumber;
    private string trackingPlayType;
    /// <summary>
    /// ApplicationTime.Value at which the menu was last entered. It is set to Infinity while a game
    /// runs and starts at 0. ActivateSelectedSceneCo reports now minus this value as time spent in
    /// the menu.
    /// </summary>
    private float enteredMenuAt;
    private bool wasShowingAd;
    private bool closingScene;

    /// <summary>
    /// AdMob spacing in seconds, derived from remote settings: (FetchIn + ShowTimeout) * 4. For
    /// example FetchIn 5 and ShowTimeout 10 give 60 s. After TryShowAdCo zeroes FetchIn, the same
    /// settings give 40 s.
    /// </summary>
    private float interstitialsInterval
    {
        get
        {
            return (AppSetting.Local.Ads.AggregatorInterstitialFetchIn.value + AppSetting.Local.Ads.AggregatorInterstitialShowTimeout.value)*4;
        }
    }

    /// <summary>
    /// True if either branch passes. The AdMob branch needs the interstitial setting on, removeAds
    /// off, AdMob among the enabled networks and interstitialsInterval elapsed. The house branch
    /// needs house ads on, 300 s since the last house ad and 120 s since lastInterstitialAt.
    /// Example: Time.time 400, lastInterstitialAt 250, last house ad 50 gives 150 and 350, so the
    /// house branch alone can make it true.
    /// </summary>
    private bool shouldShowAd
    {
        get
        {
            var current = Time.time;

            var fromController = current - lastInterstitialAt;
            var fromHouse = current - lastInterstitialHouseAdAt;

            return
                (AppSetting.Local.Ads.Interstitial.value &&
                 !removeAds &&
                 AppSetting.Local.Ads.EnabledAdsNetworks.value.Contains(AdsNetwork.AdMob) &&
                 fromController >= interstitialsInterval) ||

                (AppSetting.Local.Ads.HouseAdInterstitial.value && fromHouse >= HOUSE_AD_INTERSTITIAL_INTERVAL && fromController >= HOUSE_AD_INTERSTITIAL_DELAY_AFTER_START);
        }
    }

    [SerializeField][LineHorizontalStackable]
    private bool inspector_lineaOrizzontale_62;

    /// <summary>
    /// Initialises the save system before OnEnterGame reads and reports the stored session
    /// counters.
    /// </summary>
    private void Start()
    {
        SaveManager.Inizializza();
        OnEnterGame();
    }

    /// <summary>
    /// Startup coroutine. With banners enabled, it registers UpdateIsPremium so premium badges
    /// refresh when purchases change, and runs it once now. With the loading ad enabled, it yields
    /// frame by frame until AdManager reports initialised, requests the "loading" interstitial,
    /// then yields while that ad is showing. Finally it may reset the interstitial clock and
    /// records GDPR consent for analytics.
    /// </summary>
    public IEnumerator InitializeCo()
    {
        // Init Context
        if(AppSetting.Local.Ads.Banner.value)
        {
            PurchaseController.AddHandler(UpdateIsPremium);
            UpdateIsPremium();
        }

        if (AppSetting.Local.Ads.ShowLoadingAdEnabled.value)
        {
            Debug.Log($"[ADS][H] ADManager Wait for Init");
            while (!AdManager.HasInitialized)
            {
                yield return null;
            }
            Debug.Log($"[ADS][H] ADManager Initialized");
            AdManager.ShowInterstitial(null, "loading");
            while (AdManager.Instance.IsShowingWhileLoading)
            {
                yield return null;
            }
        }
        
        // No tutorial handler, or a handled standard tutorial, restarts lastInterstitialAt here,
        // so an in-game interstitial waits a full interval after startup.
        if (!TutorialHandler.Instance || TutorialHandler.Instance.IsHandled(TutorialHandler.Mode.Standard))
        {
            lastInterstitialAt = Time.time;
        }

        //ANALYTICS
        TemEvents.SetGdpr(consent: true);
    }

    // Setup Premium
    private void UpdateIsPremium()
    {
        // Walks the buttons under the first content branch of the menu scroll view, then the
        // second. Each button shows its first child, the premium marker, only when IsPremiumGame
        // holds. Every child is expected to carry a BottoneGioco; children without a game are
        // skipped.
        foreach (Transform child in menuScrollView.transform.GetChild(0).GetChild(0))
        {
            var game = child.GetComponent<BottoneGioco>().gioco;
            if (game)
            {
                child.GetChild(0).gameObject.SetActive(IsPremiumGame(game));
            }
        }
        foreach (Transform child in menuScrollView.transform.GetChild(1).GetChild(0))
        {
            var game = child.GetComponent<BottoneGioco>().gioco;
            if (game)
            {
                child.GetChild(0).gameObject.SetActive(IsPremiumGame(game));
            }
        }
    }

    /// <summary>
    /// Example: with threshold 3, accensioni 0 means 3 &gt;= 0, so a premium game is locked for a
    /// non-premium user. With accensioni 4 it is not.
    /// </summary>
    private bool IsPremiumGame(Gioco game)
    {
        return AppSetting.IsEnabled(true)
            && game.premium.value
            && !PurchaseController.Instance.isPremium
            && AppSetting.Instance.Local.Purchases.PremiumGamesThreshold.value >= accensioni;
    }

    internal void OpenAppTransparencyPopup()
    {
    }

    /// <summary>
    /// Moves every scroll in the menu to panel index 1 of "panels", animated over 0.3 s.
    /// </summary>
    public void ScrollToSinglePlayer()
    {
        foreach (var scroll in controllerMenu.AllScrolls) scroll.SetCurrentPanel("panels", 1, 0.3f);
    }

    #region gioca

    /// <summary>
    /// Chiamato quanto premo uno dei giochi, scrive su una variabile la scena che abbiamo selezionato. Viene poi utilizzato.
    /// Il metodo "AttivaScenaSelezionata";
    /// </summary>
    /// <param name="gioco"></param> Scena da selezionare
    public void SelezionaScena(Gioco gioco)
    {
        giocoSelezionato = gioco;
    }

    /// <summary>
    /// Chiamato per far scattare l'animazione dell'opzione per far scegliere un gioco 1 vs 1 o contro la CPU
    /// </summary>
    internal void OpenMenuPlayMode()
    {
        // Captures tracking data, applies the audio option volumes before starting the level
        // music, and disables the menu controller while the play-mode choice is open. When the
        // threshold test is false, it runs controllerMenu.OpzioneDue instead of animating the
        // option panel. The loader appears 0.5 s later through Invoke, after the 0.3 s option
        // animation.
        var trackingLevel = giocoSelezionato.chiaveLokalizzazione;
        var trackingDifficulty = impostazioneDifficolta.ToString();
        var isLevelUnlocked = AppSetting.Instance.Local.Purchases.PremiumGamesThreshold.value >= accensioni;
        // Volumi
        TemarioAudioManager.SetVolumeMaster(OpzioniManager.Instance.opzioniAudio.volume);
        TemarioAudioManager.SetVolumeSFX(OpzioniManager.Instance.opzioniAudio.volumeSFX);
        TemarioAudioManager.SetVolumeMusic(OpzioniManager.Instance.opzioniAudio.volumeMusica);
        TemarioAudioManager.PlayOrResume("BGM_Level");

        controllerMenu.enabled = false;

		if(!isLevelUnlocked)
		{
            StartCoroutine(controllerMenu.OpzioneDue());
		}
		
		else
        TemUI.AnimateOption(menuGiocoSelezionato, Opzione.two, 0.3f);

        // The local variable shadows the field, so this. is needed to store it.
        this.trackingDifficulty = trackingDifficulty;
        this.trackingLevelNumber = AppSetting.Local.TrackingLevelNumber(trackingLevel);
        Invoke(nameof(ActivateLoading), 0.5F);
    }


    /// <summary>
    /// Funzione chiamata nel caso volessimo giocare contro un altro giocatore
    /// </summary>
    public void GiocoPlayerVSPlayer()
    {
        // Forces two-player mode before the shared activation path runs.
        CPU = false;
        AttivaScenaSelezionata();
    }
    
    public void GiocoPlayerVSCPU(Difficolta difficolta)
    {
        // Stores the chosen difficulty and its tracking label, then activates the scene.
        impostazioneDifficolta = difficolta;
        trackingDifficulty = difficolta.ToString();

        AttivaScenaSelezionata();
    }

    public void SetCPU(bool cpu)
    {
        this.CPU = cpu;
    }
    
    public void AttivaScenaSelezionata()
    {
        StartCoroutine(ActivateSelectedSceneCo());
    }

    /// <summary>
    /// When a load is already running, a repeat call skips the whole block and only hides the
    /// loader. Otherwise it deactivates the previous scene, brings up the new one and tracks the
    /// level start. It waits 1.5 s (2 s after a standard tutorial), then marks play as started.
    /// Setting enteredMenuAt to Infinity is what arms TracciaFinePartita for this game.
    /// </summary>
    private IEnumerator ActivateSelectedSceneCo()
    {
        if (!isLoadingScena)
        {
            ActivateLoading();

            this.isLoadingScena = true;
            vinto = false;
            
            if (scenaAttiva != null)
                scenaAttiva.SetActive(false);

            // A prefab, when present, replaces this reference with a new instance. Only a scene
            // object gets RegisterAndSetupLevel called here.
            scenaAttiva = giocoSelezionato.scenaDaAttivare;
            
            if (giocoSelezionato.prefabScena != null)
            {
                this.scenaAttiva = Instantiate(giocoSelezionato.prefabScena);
            }
            else
            {
                scenaAttiva.SetActive(true);
                scenaAttiva.GetComponent<DatiLivello>().RegisterAndSetupLevel();
            }

            trackingLevelNumber = AppSetting.Local.TrackingLevelNumber(giocoSelezionato.chiaveLokalizzazione);
            // One-player games are "single" whatever CPU is. Otherwise CPU true gives "cpu" and
            // false gives "2p".
            trackingPlayType = giocoSelezionato.numeroGiocatori == 1 ? "single" : CPU ? "cpu" : "2p";
            Tracking.instance.TrackLevelBegin(giocoSelezionato.chiaveLokalizzazione, trackingPlayType, trackingDifficulty, trackingLevelNumber, (float)ApplicationTime.Value - enteredMenuAt);
            
            GameEvents.Levels.GameStart(
                gameStatus: GameStatus.LevelStarted, 
                levelDifficulty: this.trackingDifficulty,
                levelId: giocoSelezionato.chiaveLokalizzazione, 
                levelNumber: this.trackingLevelNumber,
                playType: this.trackingPlayType,
                levelType: null,
                difficulty: this.trackingDifficulty,
                levelStartDate: DateTime.UtcNow);

            if (TutorialHandler.TryHandleCurrent(TutorialHandler.Mode.Standard)) yield return new WaitForSeconds(0.5F);
            yield return new WaitForSeconds(1.5F);

            playStartedAt = ApplicationTime.Value;
            
            enteredMenuAt = Mathf.Infinity;
            this.isLoadingScena = false;
        }
        
        DisattivaLoader();
    }

    /// <summary>
    /// Metodo per chiudere la scena attiva.
    /// </summary>
    public void ChiudiScena()
    {
        // After a win, VictoryCo already returns to the menu, so closing is refused. A true answer
        // from Tournament.ChiediAbbandono also stops it here. Otherwise the quit is tracked and
        // the scene closes with an ad allowed.
        if (vinto) return;
        if (Tournament.ChiediAbbandono()) return;
        TracciaFinePartita(Tracking.instance.TrackLevelQuit);
        StartCoroutine(CloseSceneCo(true));
    }

    /// <summary>
    /// La fine della partita in corso per il tracking, finita o abbandonata, col tempo di gioco: da qui si è di nuovo nel menu
    /// </summary>
    private void TracciaFinePartita(Action<string, string, string, int, float> traccia)
    {
        // Runs the tracking call only while a game is in progress, then stamps enteredMenuAt so a
        // finish followed by a quit is tracked once. Example: play began at 100 and the call comes
        // at 160, so the duration is 60 and enteredMenuAt becomes 160. A next game starting at 190
        // then reports 30 s in the menu.
        if (!float.IsPositiveInfinity(enteredMenuAt)) return;
        traccia(giocoSelezionato.chiaveLokalizzazione, trackingPlayType, trackingDifficulty, trackingLevelNumber, (float)(ApplicationTime.Value - playStartedAt));
        enteredMenuAt = (float)ApplicationTime.Value;
    }

   
    
    /// <summary>
    /// Sends a GameEnd event with status LevelRestarted and the win/loss result from vinto, then
    /// closes the scene one second later through ChiudiScena. ChiudiScena still applies its win and
    /// tournament checks.
    /// </summary>
    private void LeaveCurrentGame(){
        AdManager.Instance.pauseBackgroundAD = true;
        Controller.Instance.CPU = false;
        // Chrono
        var time = ApplicationTime.Value - playStartedAt;
        
        var gameStatus = GameStatus.LevelRestarted;
        // Every ScrollRect under the menu is enabled for the event call and disabled right after,
        // so they are left disabled.
        ScrollRect[] scrollRects = controllerMenu.gameObject.GetComponentsInChildren<ScrollRect>();
        foreach(ScrollRect rect in scrollRects) rect.enabled = true;
        // Traccia
        var startedAt = ApplicationTime.Value - time;
        var result = vinto ? "win" : "loss";
        GameEvents.Levels.GameEnd(gameStatus, this.trackingDifficulty, trackingLevelNumber, result, this.trackingPlayType, (float)time, (float)startedAt, giocoSelezionato.chiaveLokalizzazione,levelType: "null",difficulty: trackingDifficulty);

        foreach (var scroll in scrollRects) scroll.enabled = false;
        
        Waiter.Run(1).Then(() => {
            ChiudiScena();
        });
    }

    /// <summary>
    /// Runs once at a time through closingScene. It waits six frames, shows the exit and score
    /// groups, removes the game scene, shows the menu and fires callbackScenaChiusa. Then it waits
    /// for the ad attempt. closingScene is cleared only after the ad coroutine returns, so close
    /// requests during the ad wait are dropped.
    /// </summary>
    private IEnumerator CloseSceneCo(bool canShowAd)
    {
        if (!closingScene)
        {
            closingScene = true;

            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;

            // Grafica
            UI_gruppoUscita.SetActive(true);
            UI_gruppoPunteggio.SetActive(true);

            // Chiude il gioco (l'istanza del prefab viene distrutta, la scena del menu disattivata) e torna al menu
            if (scenaAttiva != null)
            {
                // Which removal applies depends on giocoSelezionato at close time: with a prefab
                // the instance is destroyed, otherwise the scene object is only hidden. The field
                // is cleared either way.
                if (giocoSelezionato != null && giocoSelezionato.prefabScena != null) Destroy(scenaAttiva);
                else scenaAttiva.SetActive(false);
                scenaAttiva = null;
            }
            ShowMenuAfterGame();
            callbackScenaChiusa?.Invoke();

            yield return StartCoroutine(TryShowAdCo(canShowAd && !removeAds && shouldShowAd));

            closingScene = false;
        }
    }

    #endregion

    #region UI

    public bool IsMenuView()
    {
        // "MenuView" is the same camera profile name that ShowMenuAfterGame tests.
        return controllerMenu.cameraController.ActiveProfile.name == "MenuView";
    }

    public void GarbageCollect()
    {
        // Forces a full garbage collection on the calling frame.
        GC.Collect();
    }


    /// <summary>
    /// Attiva la rotella e la fa girare
    /// </summary>
    public void AttivaLoaderImmediatamente()
    {
        // The Immediatamente pair also switches the scroll view mask off and back on;
        // AttivaLoader, DisattivaLoader and the Loading pair leave the mask alone.
        loading.SetActive(true);
        mascheraScrollView.enabled = false;
    }

    /// <summary>
    ///  Disattiva la rotella e la stoppa
    /// </summary>
    public void DisattivaLoaderImmediatamente()
    {
        loading.SetActive(false);
        mascheraScrollView.enabled = true;
    }

    public void AttivaLoader()
    {
        if (!loading.activeInHierarchy)
            loading.SetActive(true);
    }

    public void DisattivaLoader()
    {
        loading.SetActive(false);
    }
    
    /// <summary>
    /// Unlike the Italian-named pair, this pair tolerates an unassigned loading object.
    /// </summary>
    public void ActivateLoading() {
      if (loading == null) return;

      loading.SetActive(true);
    }

    public void DeactivateLoading() {
      if (loading == null) return;

      loading.SetActive(false);
    }



    /// <summary>
    /// mostro grafico e punteggio
    /// </summary>
    /// <param name="giocatore"></param> giocatore
    /// <param name="punteggio"></param> punteggio del giocatore
    /// <param name="lampeggia"></param> determina se il grafico lampheggia
    public void Punto(Giocatore giocatore, int punteggio, bool lampeggia = true)
    {
        // Only Rosso and Blu have a score text; any other value is ignored.
        if (giocatore == Giocatore.Rosso)
        {
            UpdatePunto(scrittaPuntiROSSO, punteggio, lampeggia);
        }
        else if (giocatore == Giocatore.Blu)
        {
            UpdatePunto(scrittaPuntiBLU, punteggio, lampeggia);
        }
    }

    public void PuntoSingle(int punteggio, bool lampeggia = true)
    {
        UpdatePunto(scrittaPuntiSingle, punteggio, lampeggia);
    }

    /// <summary>
    /// Does nothing when the text already equals the value. Animated: "2" with value 3 shows "2 →
    /// 3", then "3" after 0.5 s. LeanCancel drops a pending swap first. A second update within 0.5
    /// s starts from the arrow text: "2 → 3 → 4", then "4".
    /// </summary>
    private void UpdatePunto(TMP_Text puntoText, int value, bool animate = true)
    {
        var from = puntoText.text;
        var to = value.ToString();

        if (from != to)
        {
            if (animate)
            {
                puntoText.text = from + " → " + to;
                puntoText.gameObject.LeanCancel();
                puntoText.gameObject.LeanDelayedCall(0.5f, () => puntoText.text = to);
            }
            else
            {
                puntoText.text = to;
            }
        }
    }

    /// <summary>
    /// Notifies the tournament, if one exists, before the victory sequence. A null player means a
    /// draw.
    /// </summary>
    public void Vittoria(Giocatore? giocatore) //giocatore può essere nullo(?) 
    {
        if (Tournament.instance != null) Tournament.instance.FinePartita(giocatore);
        StartCoroutine(VictoryCo(giocatore));
    }
    
    /// <summary>
    /// Counts the game with the rating prompt allowed and tracks it as finished. On a colour win it
    /// shows that colour's banner, vibrates, sets vinto, awards the point, clears turn lights,
    /// stops level music and plays the victory sound. Red reaches the menu after 2.75 s, blue after
    /// 2 s. A draw shows vittoriaNone, leaves vinto unchanged and returns after 1 s. No ad is
    /// attempted here.
    /// </summary>
    private IEnumerator VictoryCo(Giocatore? giocatore) //giocatore può essere nullo(?)
    {
        ContaPartitaGiocata(true);
        TracciaFinePartita(Tracking.instance.TrackLevelFinished);
        // Index 0 is red, 1 blue, 2 no winner.
        var vittoriaGameObject = new[] { vittoriaRossa, vittoriaBlu, vittoriaNone };

        if (giocatore == Giocatore.Rosso)
        {
            vittoriaGameObject[0].SetActive(true);
            GeneralVibration.Instance.VibrateOnVictory();
            vinto = true;
            AssegnaPuntoVittoria(Giocatore.Rosso);
            turnoGiocatoreRosso.SetActive(false);
            turnoGiocatoreRossoBlocco.SetActive(false);
            turnoGiocatoreBlu.SetActive(false);
            turnoGiocatoreBluBlocco.SetActive(false);
            TemarioAudioManager.Stop("BGM_Level");
            suonoVittoria.Play();
            yield return new WaitForSeconds(0.75f);
            AdManager.Instance.pauseBackgroundAD = true;

            yield return new WaitForSeconds(2f);
            ShowMenuAfterGame();
            yield break;
        }
        else if(giocatore == Giocatore.Blu)
        {
            vittoriaGameObject[1].SetActive(true);
            GeneralVibration.Instance.VibrateOnVictory();
            vinto = true;
            AssegnaPuntoVittoria(Giocatore.Blu);
            turnoGiocatoreRosso.SetActive(false);
            turnoGiocatoreRossoBlocco.SetActive(false);
            turnoGiocatoreBlu.SetActive(false);
            turnoGiocatoreBluBlocco.SetActive(false);
            TemarioAudioManager.Stop("BGM_Level");
            suonoVittoria.Play();
            AdManager.Instance.pauseBackgroundAD = true;
            suonoVittoria.Play();
            yield return new WaitForSeconds(2f);
            ShowMenuAfterGame();
            yield break;
        }
        else
        {
            vittoriaGameObject[2].SetActive(true);
            turnoGiocatoreRosso.SetActive(false);
            turnoGiocatoreRossoBlocco.SetActive(false);
            turnoGiocatoreBlu.SetActive(false);
            turnoGiocatoreBluBlocco.SetActive(false);
            TemarioAudioManager.Stop("BGM_Level");
            yield return new WaitForSeconds(1f);
            ShowMenuAfterGame();
            yield break;
        }
    }
    
    /// <summary>
    /// A SINGLE_WIN raises and saves the stored level number before the shared end sequence. For
    /// example level 4 becomes 5, and the next-level menu is later opened with 5. That increment
    /// happens even if the shared coroutine is already running and ignores this call. The callback
    /// runs only after the ad attempt.
    /// </summary>
    public void GameFinishedSingle(GameFinishedState gameFinishedState, bool canShowRatePopup, bool showAnimation)
    {
        AdManager.Instance.pauseBackgroundAD = true;

        // Un livello vinto: il giocatore passa al successivo, che il menu del livello successivo gli offre
        var nextLevel = gameFinishedState == GameFinishedState.SINGLE_WIN;
        var gameUser = GameUser.FindOrInitialize(giocoSelezionato.chiaveLokalizzazione);
        showMenuNextLevel = nextLevel;
        if (nextLevel)
        {
            gameUser.IncreaseLevelNumber();
            gameUser.Save();
        }

        StartCoroutine(GameFinishedCommonCo(gameFinishedState, canShowRatePopup, () =>
        {
            if (showAnimation)
            {
                controllerMenu.gvFinePartita.LerpEnable();
            }
            if (nextLevel) controllerMenu.menuSingleGameNextLevel.Open(gameUser.levelNumber);
        }));
    }
    
    /// <summary>
    /// Counts and tracks the game, shows the menu, awaits TryShowAdCo and one end of frame, then
    /// runs the callback. A finished game either may ask for a rating or may show an ad, never
    /// both.
    /// </summary>
    private IEnumerator GameFinishedCommonCo(GameFinishedState gameFinishedState, bool canShowRatePopup, Action callbackMenuVisisble)
    {
        if (!animatingGameFinished)
        {
            animatingGameFinished = true;
            ContaPartitaGiocata(canShowRatePopup);
            TracciaFinePartita(Tracking.instance.TrackLevelFinished);

            bool showAd = !canShowRatePopup && AppSetting.Local.Ads.Interstitial.value && !removeAds && AppSetting.Instance.Local.Ads.CommonShowOnQueue.value && shouldShowAd;

            ShowMenuAfterGame();

            yield return StartCoroutine(TryShowAdCo(showAd));
            yield return new WaitForEndOfFrame();

            animatingGameFinished = false;
            callbackMenuVisisble();
        }
    }

    /// <summary>
    /// Una partita finita si conta (User.numberOfGamesPlayed); dove si può chiedere la valutazione, il menu, appena
    /// ricompare, chiede se l'app piace quando RateApp dice che è il momento
    /// </summary>
    private void ContaPartitaGiocata(bool canShowRatePopup)
    {
        // chiediValutazione is overwritten on every counted game, so a game that may not ask
        // clears an earlier request.
        CalveNor.Shared.Models.User.instance.numberOfGamesPlayed++;
        CalveNor.Shared.Models.User.instance.Save();
        controllerMenu.chiediValutazione = canShowRatePopup;
    }

    private void ShowMenuAfterGame()
    {
            // Already in the menu view, only the menu animation is restarted with a smooth camera
            // switch type. Otherwise the game HUD is hidden first and TemEaseOutIn is used.
            var previousController = controllerMenu.cameraController.ActiveProfile.name;

            if (previousController == "MenuView")
            {
                controllerMenu.StartMenuAnimationCode = 1;
                controllerMenu.cameraController.SwitchType(Eclissi.Shared.CameraLooking.Controller.CameraSwitchType.SmoothEaseInOut); 
            }
            else
            {
                DisattivaMenu();
                controllerMenu.StartMenuAnimationCode = 1;
                controllerMenu.cameraController.SwitchType(Eclissi.Shared.CameraLooking.Controller.CameraSwitchType.TemEaseOutIn); 
            }
    }
    
    /// <summary>
    /// When the aggregator interstitial already showed and its hide timeout is zero or less, it
    /// ends early; nothing new is shown, though it may wait for a showing ad break. Otherwise an
    /// unloaded interstitial is fetched after FetchIn seconds, and FetchIn and HideTimeout are
    /// zeroed. After that, a later call with the showed flag set takes the early exit. A loaded
    /// interstitial is shown; failing that, a house interstitial if enabled.
    /// </summary>
    private IEnumerator TryShowAdCo(bool canShowAd)
    {
        if (canShowAd)
        {

            var alreadyShowedAd = AppSetting.Local.Ads.AggregatorInterstitialShowed.value;
            if (alreadyShowedAd)
            {

                if (AppSetting.Instance.Local.Ads.AggregatorInterstitialHideTimeout.value <= 0)
                {
                    Debug.Log(string.Format("[ADS][H][PW2C] ADManager.IsLoaded({0}) = {1}", AdManager.INTERSTITIAL, AdManager.IsLoaded(AdManager.INTERSTITIAL)));

                    var alreadyShowedAdBreak = AppSetting.Local.Ads.AggregatorOttInterstitialShowed.value;
                    if (alreadyShowedAdBreak)
                    {
                        Debug.Log("[ADS][H] prima condizione drgtdfgtdfvggd " + AdManager.Instance.pauseBackgroundAD);
                        if (AppSetting.Instance.Local.Ads.AggregatorOttInterstitialHideTimeout.value <= 0)
                        {
                            if (AdManager.Instance != null)
                            {
                                if (AdManager.Instance.adBreak_AdsData != null)
                                    AdManager.Instance.adBreak_AdsData.gameObject.SetActive(false);
                            }

                            // Yields frame by frame while AdManager reports an ad on screen, only
                            // when an interstitial ad break is configured.
                            if (TemOtt.Features.AdBreaks.HasAdBreak(TemOtt.Features.AdBreaks.AdBreakCodes.Interstitial.Value.Code))
                            {
                                Debug.Log("[ADS][H] Controller Attesa Fine Show Ad ON");
                                while (AdManager.Instance.IsShowing) yield return null;
                                Debug.Log("[ADS][H] Controller Attesa Fine Show Ad OFF");
                            }
                        }
                    }
                    else
                    {
                        Debug.Log("[ADS][H] seconda condizione drgtdfgtdfvggd " + AdManager.Instance.pauseBackgroundAD);
                    }

                    yield break;
                }

            }

            if (!AdManager.IsLoaded(AdManager.INTERSTITIAL))
            {
                // Pull Interstitial
                AdManager.Instance.pauseBackgroundAD = true;
                yield return new WaitForSeconds(AppSetting.Instance.Local.Ads.AggregatorInterstitialFetchIn.value);
                AdManager.Instance.Await(AdManager.INTERSTITIAL);
                AppSetting.Instance.Local.Ads.AggregatorInterstitialFetchIn.value = 0;
                AppSetting.Instance.Local.Ads.AggregatorInterstitialHideTimeout.value = 0;
            }

            Debug.Log(string.Format("[ADS][H][PW2C] ADManager.IsLoaded({0}) = {1}", AdManager.INTERSTITIAL, AdManager.IsLoaded(AdManager.INTERSTITIAL)));

            if (AdManager.IsLoaded(AdManager.INTERSTITIAL))
            {
                yield return new WaitForEndOfFrame();
                var interstitialPosizionamentoAdAppStartTemp = AppSetting.Local.Ads.InterstitialPosizionamentoAdAppStart.value;
                AdManager.Instance.pauseBackgroundAD = true;
                // OnShowAdFinished receives the outcome. lastInterstitialAt is stamped only there,
                // on success.
                AdManager.ShowInterstitial(OnShowAdFinished, AdManager.INTERSTITIAL, interstitialPosizionamentoAdAppStartTemp);
                TemEvents.Ads.ShowRequestedEvent(AdsNetwork.AdMob.ToString(), AdManager.INTERSTITIAL, this.vinto ? "end_game_Win" : "end_game_Loss");
            }
            else if (AppSetting.Local.Ads.HouseAdInterstitial.value)
            {
                // The house clock advances only when an ad is actually returned.
                TemHouse.Advertisement.Interstitial.Show(houseAd =>
                {
                    if (houseAd != null)
                    {
                        TemHouse.Analytics.ImpressionEvent(houseAd);
                        lastInterstitialHouseAdAt = Time.time;
                    }
                });
            }
        }
        else
        {
            Debug.Log($"[ADS][H] CAN't SHOW AD");
        }
        
    }

    /// <summary>
    /// Resumes background ads. Success restarts the AdMob clock and logs a win or lose view.
    /// Failure expects adInfo as comma-separated key=value pairs with "Error" and "Code" keys.
    /// "Error=No fill,Code=-5201" gives "message = No fill, code = -5201". A missing key, a pair
    /// without '=', or a repeated key throws. Commas inside a value break the parse, and anything
    /// after a second '=' in a pair is lost.
    /// </summary>
    private void OnShowAdFinished(bool shown, string adInfo)
    {
        AdManager.Instance.pauseBackgroundAD = false;


        if (shown)
        {
            lastInterstitialAt = Time.time;
            if(vinto)
                TemEvents.EventLog("VICTORY_AD_VIEW");
            else
                TemEvents.EventLog("LOSE_AD_VIEW");
        }
        else
        {
            var parameters = adInfo.Split(',').ToDictionary(
                row => row.Split('=')[0],
                row => row.Split('=')[1]
            );

            var error = $"message = {parameters["Error"]}, code = {parameters["Code"]}";

            var errorMissingAssets = "AppLovinSdk is null. Initialize Max SDK prior to showing ads - ";

            // -5201 re-requests both interstitial kinds. Unless the message contains the
            // missing-SDK text, the chain below then falls to its last branch. That branch logs
            // AD_SHOW_FAILURE and AD_MISSING_CONTENT again.
            switch (parameters["Code"])
            {
                // Nessun banner caricato
                case "-5201":
                    // Avvia di nuovo la raccolta
                    AdManager.Instance.Await(AdManager.INTERSTITIAL);
                    AdManager.Instance.Await(AdManager.INTERSTITIAL_AD_BREAK);
                    TemEvents.EventLog($"AD_SHOW_FAILURE - {error}");
                    TemEvents.EventLog($"AD_MISSING_CONTENT");
                    break;
                default:
                    break;
            }

            // Invia eventi fallimento
            if (error.Contains(errorMissingAssets))
            {
                TemEvents.EventLog($"AD_SHOW_FAILURE - {error.Replace(errorMissingAssets, "")}");
                TemEvents.EventLog($"AD_PROVIDER_MISSING");
            }
            else if (parameters["Code"] == "-5603")
            {
                TemEvents.EventLog($"AD_SHOW_FAILURE - {error}");
                TemEvents.EventLog($"AD_APP_BACKGROUND");
                TemEvents.EventLog("AD_VIEW_MAX_NOT_AVAILABLE");
            }
            else
            {
                TemEvents.EventLog($"AD_SHOW_FAILURE - {error}");
                TemEvents.EventLog($"AD_MISSING_CONTENT");
            }
        }

        // Runs whether or not the ad was shown.
        if (showMenuNextLevel)
        {
            ShowMenuAfterGame();

            showMenuNextLevel = false;
        }
    }

    private void ShowBuyNoAds()
    {
        // Starts the purchase only if the "noAds" product asset exists. No completion callback is
        // passed, so removeAds is not set here.
        var noAds = Resources.Load<PurchaseProduct>("noAds");

        if (noAds != null)
        {
            IAPManager.Instance.Acquista(noAds.id);
        }
    }

    public void ShowBannerAd()
    {
        // Non chiedere nemmeno se non deve mostrarlo
        if (removeAds || !AppSetting.IsEnabled(AppSetting.Local.Ads.MaxEnabled.value && AppSetting.Local.Ads.Banner.value && AppSetting.Local.Ads.BannerShowOnResolveGame.value)) return;

        AdManager.Instance.ShowBanner();
        AdManager.SetBannerSize(AdSize.Banner);
        SetBannerAdPositions(new Vector3(0, 30));
    }

    private void DestroyBannerAd()
    {
        AdManager.DestroyBanner();
    }

    private void SetBannerAdPositions(Vector3 position)
    {
    }
    #endregion

    #region AssegnaPunti /turno
    /// <summary>
    /// Chiamata quando il giocatore vince, assegna il punto al giocatore vincitore
    /// </summary>
    /// <param name="giocatore"></param>
    public void AssegnaPuntoVittoria(Giocatore giocatore)
    {
        // Increments before displaying, without animation: red at 2 becomes 3 and its text shows
        // "3".
        switch (giocatore)
        {
            case Giocatore.Rosso:
                redWinsCount++;
                Punto(Giocatore.Rosso, redWinsCount, false);
                break;
            case Giocatore.Blu:
                blueWinsCount++;
                Punto(Giocatore.Blu, blueWinsCount, false);
                break;
        }
    }

    /// <summary>
    /// Chiamata quando cambio giocatore, attiva luce e tutto quanto del giocatore.
    /// </summary>
    /// <param name="giocatore"></param>
    public void Turno(Giocatore giocatore)
    {
        // The active player's light is on and their block off; the other player gets the opposite.
        // Other values change nothing.
        switch (giocatore)
        {
            case Giocatore.Rosso:
                turnoGiocatoreBlu.SetActive(false);
                turnoGiocatoreBluBlocco.SetActive(true);
                turnoGiocatoreRosso.SetActive(true);
                turnoGiocatoreRossoBlocco.SetActive(false);
                break;
            case Giocatore.Blu:
                turnoGiocatoreBlu.SetActive(true);
                turnoGiocatoreBluBlocco.SetActive(false);
                turnoGiocatoreRosso.SetActive(false);
                turnoGiocatoreRossoBlocco.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Chiude i turni 
    /// </summary>
    private void ChiudiTurni()
    {
        // Used both when opening the full HUD and when hiding it, so no stale turn light survives
        // a game change.
        turnoGiocatoreBlu.SetActive(false);
        turnoGiocatoreRosso.SetActive(false);
        turnoGiocatoreBluBlocco.SetActive(false);
        turnoGiocatoreRossoBlocco.SetActive(false);
    }
    #endregion

    #region menu/zoom

    /// <summary>
    /// Completo clears the turn lights. It shows exit and score only if both are hidden; if just
    /// one is active, neither changes. It then picks the single text when CPU is true, otherwise
    /// red and blue, and redraws both totals. SoloUscita swaps to exit-only, but only from the
    /// state where the score is shown and the exit hidden.
    /// </summary>
    public void AttivaMenu(TipoMenuUI tipoMenu = TipoMenuUI.Completo)
    {
        controllerMenu.IconBack.enabled = false;
        controllerMenu.IconPanel.enabled = true;
        if (tipoMenu == TipoMenuUI.Completo)
        {
            ChiudiTurni();

            if (!UI_gruppoUscita.activeInHierarchy &&
                !UI_gruppoPunteggio.activeInHierarchy)
            {
                UI_gruppoUscita.SetActive(true);
                UI_gruppoPunteggio.SetActive(true);
            }

            if(CPU == false){
                scrittaPuntiSingle.enabled = false;
                scrittaPuntiROSSO.enabled = true;
                scrittaPuntiBLU.enabled = true;
            }else{
                scrittaPuntiROSSO.enabled = false;
                scrittaPuntiBLU.enabled = false;
                scrittaPuntiSingle.enabled = true;
            }

            Punto(Giocatore.Rosso,redWinsCount,false);
            Punto(Giocatore.Blu,blueWinsCount,false);
        }
        if (tipoMenu == TipoMenuUI.SoloUscita)
        {
            if (!UI_gruppoUscita.activeInHierarchy &&
                UI_gruppoPunteggio.activeInHierarchy)
            {
                UI_gruppoUscita.SetActive(true);
                UI_gruppoPunteggio.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Nasconde l'interfaccia del gioco (uscita, punteggi, turni e scritte di vittoria): il contrario di AttivaMenu
    /// </summary>
    public void DisattivaMenu()
    {
        ChiudiTurni();
        UI_gruppoUscita.SetActive(false);
        UI_gruppoPunteggio.SetActive(false);
        vittoriaRossa.SetActive(false);
        vittoriaBlu.SetActive(false);
        vittoriaNone.SetActive(false);
    }

    public void TestAttivaCoolDown()
    {
        // Restarts the dial from rotation 0 with no completion callback.
        Controller.Instance.cooldown.StopCooldown();
        Controller.Instance.cooldown.Play(0f);
    }

    public void StopCooldown()
    {
        cooldown.StopCooldown();
    }
    
    /// <summary>
    /// Attiva il cooldown del 5 seconds
    /// </summary>
    /// <param name="rotation"></param>
    /// <param name="metodoDaChiamareDopoCooldown"></param>
    public void AttivaCoolDown(float rotation, Action metodoDaChiamareDopoCooldown = null)
    {
      // The callback, when given, is handed to cooldown.Play together with the rotation.
      cooldown.Play(rotation, metodoDaChiamareDopoCooldown);
    }

    /// <summary>
    /// funzione da attivare alla fine del gioco di ogni scena attiva.
    /// </summary>
    public void ResettaScenaAttiva()
    {
        // Destroys scenaAttiva whether it is a prefab instance or a scene object, without clearing
        // the field. After Unity completes the destruction it compares equal to null, so
        // CloseSceneCo then skips its removal step.
        Destroy(scenaAttiva);
    }
    #endregion

    #region Uscite dal gioco
    public void MostraMoreGames()
    {
        // Instantiates the more-games view only when one is not already active.
        if (!MoreGames.IsAttivo()) MoreGames.Istanzia();
    }

    /// <summary>
    /// Chiusura applicazione
    /// </summary>
    public void Esci()
    {
        // Application.Quit is ignored in the Unity Editor.
        Application.Quit();
    }
    #endregion

    #region ADS &&IAP

    /// <summary>
    /// Serve per riattivare i banner se il gioco viene messo in pausa.
    /// </summary>
    /// <param name="pause"></param>
    public void OnApplicationPause(bool pause)
    {
        // Unity passes true when the app is paused and false when it resumes. On resume an
        // app-open ad is attempted if its manager exists, and the banner comes back only when the
        // menu is not in start-game state. On pause the banner is destroyed.
        if (!pause)
        {
            Debug.Log("Unpausing the game");
            CalveNor.Shared.Ads.AdMob.AppOpenAdManager.instance?.ShowAdIfAvailable();
            if(!ControllerMenu.Instance.isStartGame){
                ShowBannerAd();
            }
        }
        else
        {
            DestroyBannerAd();
        }
    }
    #endregion

    public void RimuoviAds()
    {
        // The "noAds" resource must exist, since its id is read without a null check. On success,
        // the callback applies removeAds, closes the scene (subject to ChiudiScena's own checks)
        // and tears down every ad.
        var noAds = Resources.Load<PurchaseProduct>("noAds");

        // Solo se l'acquisto riesce
        IAPManager.Instance.Acquista(noAds.id, () =>
        {
            removeAds = true;
            ChiudiScena();
            AdManager.DestroyAll();
        });
    }

    public void BottoneRemoveAdPremuto()
    {
        // Applies the no-ads state directly, with no purchase call here. It forces portrait
        // orientation, restores the main UI and back behaviour, swaps the remove-ads button for
        // the thank-you one and refreshes the premium markers.
        removeAds = true;
        Screen.orientation = ScreenOrientation.Portrait;
        ChiudiScena();
        AdManager.DestroyAll();

        UI.SetActive(true);

        SimpleBackController.SetDefaultBehaviourBack();

        pulsanteRimuoviAd.SetActive(false);
        pulsanteGrazieDellAcquisto.SetActive(true);
        UpdateIsPremium();
    }

    /// <summary>
    /// localPosition is relative to the parent, so the group lands on the anchor only when both
    /// share the same parent.
    /// </summary>
    public void MettiUIPunteggioInAlto()
    {
        UI_gruppoPunteggio.transform.localPosition = posizionePunteggioInAlto
            .transform.localPosition;
    }
    public void MettiUIPunteggioInCentro()
    {
        UI_gruppoPunteggio.transform.localPosition = posizionePunteggioInCentro
            .transform.localPosition;
    }
    public void MettiUIPunteggioInBasso()
    {
        UI_gruppoPunteggio.transform.localPosition = posizionePunteggioInBasso
            .transform.localPosition;
    }
    public void MettiUIEsciInAlto()
    {
        UI_gruppoUscita.transform.localPosition = posizioneEsciInAlto
            .transform.localPosition;
    }
    public void MettiUIEsciInCentro()
    {
        UI_gruppoUscita.transform.localPosition = posizioneEsciInCentro
            .transform.localPosition;
    }
    public void MettiUIEsciInBasso()
    {
        UI_gruppoUscita.transform.localPosition = posizioneEsciInBasso
            .transform.localPosition;
    }

    public void HideUIPunteggio()
    {
                // Hides both score variants; ShowUIPunteggio brings one of them back.
                UI_gruppoPunteggioSingle.SetActive(false);
            UI_gruppoPunteggioTwo.SetActive(false);
            
    }

    public void ShowUIPunteggio(bool single = false)
    {
            // Exactly one variant ends up active: single for one player, otherwise the two-player
            // group.
            if(single){
        UI_gruppoPunteggioSingle.SetActive(true);
        UI_gruppoPunteggioTwo.SetActive(false);
            }
            else
            {
        UI_gruppoPunteggioSingle.SetActive(false);
        UI_gruppoPunteggioTwo.SetActive(true);
            }
            
    }

    [Obsolete]
    public void NascondiUIPunteggio()
    {
        HideUIPunteggio();
    }

    [Obsolete]
    public void MostraUIPunteggio()
    {
        ShowUIPunteggio();
    }
    
    public void AttivaMask2D()
    {
        mascheraScrollView.enabled = true;
    }
    public void DisattivaMask2D()
    {
        mascheraScrollView.enabled = false;
    }
    
    /// <summary>
    /// Session-start bookkeeping: it reports the stored previous session count plus one, so a
    /// stored 4 is sent as 5; the stored value is not written back here. Days since first install
    /// are truncated then increased by one: 0.5 days gives 1, 1.2 gives 2. It makes sure the
    /// tracking level map exists.
    /// </summary>
    private void OnEnterGame()
    {
        // Setup
        trackingLevelNumber = 0;
        TemEvents.LoginToPlayer();

        previousSessionCountOnEnterGame = AppSetting.CurrentUser.Local.PreviousSessionCountOnEnterGame.value;
        TemEvents.SetUserUnique(TemEvents.Keys.UserUniqueKey.SESSION_COUNT, previousSessionCountOnEnterGame + 1);
        Tracking.instance.TrackStartSession(previousSessionCountOnEnterGame + 1);
        TemEvents.SetUserUnique(TemEvents.Keys.UserUniqueKey.DAYS_FROM_FIRST_LAUNCH, (int)(DateTime.UtcNow - AppSetting.Instance.FirstInstallationTime).TotalDays + 1);

        // Dati
        if (AppSetting.CurrentUI.Local.TrackingLevelNumberMap.value == null)
        {
            AppSetting.CurrentUI.Local.TrackingLevelNumberMap.value = new SerializableDictionaryStringInt();
        }

        foreach (var bottone in singleGamesContainer.GetComponentsInChildren<BottoneGioco>())
        {

            var threshold = AppSetting.Instance.Local.Purchases.PremiumGamesThreshold.value;
            // Makes premium games flagged Advance non-interactable while the threshold test holds.
            // Unlike IsPremiumGame, this check does not consult the user's premium purchase.
            if (bottone.gioco.premium.value && bottone.gioco.Advance.value && threshold >= accensioni)
            {
                bottone.GetComponent<Button>().interactable = false;
            }
            
        }
        foreach (var bottone in gamesContainer.GetComponentsInChildren<BottoneGioco>())
        {

            var threshold = AppSetting.Instance.Local.Purchases.PremiumGamesThreshold.value;
            if (bottone.gioco.premium.value && bottone.gioco.Advance.value && threshold >= accensioni)
            {

                bottone.GetComponent<Button>().interactable = false;
            }
        }
    }
    
    internal void OpenAppStore(){

        // Logs a navigation event named after the selected game's title, so giocoSelezionato must
        // be set.
        TemEvents.EventLog("NAV_TO_"+giocoSelezionato.parole.titolo);

        // Android opens the store through the market scheme and iOS through itms-apps; other
        // platforms open nothing.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                Application.OpenURL("market://details?id=" + TemarioPlayerPrefs.PacchettoTotale);
                break;
            case RuntimePlatform.IPhonePlayer:
                Application.OpenURL("itms-apps://itunes.apple.com/app/id" + TemarioPlayerPrefs.StoreIdTotale);
                break;
        }
    }

    /// <summary>
    /// Chooses what AttivaMenu restores: Completo sets up exit, scores and turn lights; SoloUscita
    /// leaves only the exit group showing.
    /// </summary>
    public enum TipoMenuUI
    {
        Completo = 0,
        SoloUscita = 1,
    }
}
