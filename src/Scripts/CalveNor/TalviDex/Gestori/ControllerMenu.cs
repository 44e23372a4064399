/*
 * Coordinates the app's menus as a singleton. Each Apri/Open helper opens a menu and then records
 * it through ImpostaMenuAperto, which also derives the TipoMenu kept in tipoMenuAperto. Update
 * reads that record to route the Escape key, and Escape only acts while interazioneAttiva is true.
 * EntraInGioco and MostraMenu switch between game and menu view by toggling isInGioco, the scroll
 * canvas and the camera. Other code can ask for the menu to reappear by setting
 * StartMenuAnimationCode to 1, which Update consumes on the next frame.
 */
using System.Collections;
using CalveNor.TalviDex.Menus;
using CalveNor.TalviDex.Models;
using UnityEngine;
using UnityEngine.UI;

public class ControllerMenu : Singleton<ControllerMenu>
{
    /// <summary>
    /// Derived only in ImpostaMenuAperto; a null menu maps to ScrollView.
    /// </summary>
    [SerializeField, Header("HeaderAttribute"), ReadOnly]
    private TipoMenu tipoMenuAperto;

    [SerializeField, ReadOnly] private MenuInterfaccia menuAperto;
    /// <summary>
    /// Changed through SetInterazioneAttiva, which keeps intercettatore active exactly while this
    /// is false.
    /// </summary>
    [ReadOnly] public bool interazioneAttiva;
    [ReadOnly] public bool isInGioco;
    /// <summary>
    /// True for DURATA_TOAST_USCITA seconds after CompariToastUscita; an Escape in that window
    /// quits the app.
    /// </summary>
    [ReadOnly] public bool isToastExitAttivo;

    [Header("HeaderAttribute")] public MenuDeferredPurchase menuDeferredPurchase;
    public MenuDislikeFeedback menuDislikeFeedback;
    public MenuEnjoyApp menuEnjoyApp;
    public MenuGiocoSelezionato menuGiocoSelezionato;
    public MenuGiocoSelezionato menuGiocoSingle;
    public MenuHouseAd menuHouseAd;
    public MenuInterfaccia menuOpzioni;
    public MenuPremiumGame menuPremiumGame;
    public MenuSingleGameNextLevel menuSingleGameNextLevel;
    public MenuRateValutaApp menuRateValutaApp;
    public MenuRateApp menuRateApp;
    public MenuRateAppV4 menuRateAppV4;
    public MenuRemoveAds menuRemoveAds;
    public MenuUpdateRequired menuUpdateRequired;
    public MenuInterfaccia menuSelettoreDifficolta;
    public MenuInterfaccia menuSuggerimenti;
    public MenuToast menuToast;
    public MenuTutorialVideo menuTutorialVideo;

    [Header("HeaderAttribute")] public AudioClip suonoAbbaio;
    public GameObject intercettatore;
    public Canvas canvasScrollView;
    public GameObject toastUscita;

    [Header("Vista menu / gioco")]
    public Eclissi.Shared.CameraLooking.Controller cameraController;
    public PannelliScroll[] AllScrolls;
    public Image IconBack;
    public Image IconPanel;
    public VistaLerp gvFinePartita;
    [ReadOnly] public bool isStartGame = true;
    /// <summary>
    /// Read and cleared once by MostraMenu, so a single request opens at most one rate prompt.
    /// </summary>
    [ReadOnly] public bool chiediValutazione;

    private int startMenuAnimationCode;

    /// <summary>
    /// 1 = fa ripartire l'animazione di comparsa del menu (dopo una partita)
    /// </summary>
    public int StartMenuAnimationCode
    {
        get
        {
            return startMenuAnimationCode;
        }
        set
        {
            startMenuAnimationCode = value;
            // Re-enables the component so that Update can consume the code; setting zero leaves
            // enabled unchanged.
            if (value != 0) enabled = true;
        }
    }

    private const float DURATA_TOAST_USCITA = 2f;

    private void Update()
    {
        if (StartMenuAnimationCode == 1)
        {
            // Reset before MostraMenu so the menu is shown once per request; values other than 0
            // and 1 only enable the component.
            StartMenuAnimationCode = 0;
            MostraMenu();
        }

        // Escape priority is: close the recorded menu, else leave the game scene, else quit if the
        // toast is showing, else show the toast. For example, on the bare scroll view a first
        // press shows the toast and a second press within 2 seconds quits.
        if (Input.GetKeyDown(KeyCode.Escape) && interazioneAttiva)
        {
            if (menuAperto != null)
            {
                menuAperto.Chiudi();
                ImpostaMenuAperto(null);
            }
            else if (isInGioco)
            {
                Controller.Instance.ChiudiScena();
            }
            else if (IsToastUscitaAttivo())
            {
                Controller.Instance.Esci();
            }
            else
            {
                CompariToastUscita();
            }
        }
    }

    /// <summary>
    /// Si entra in un gioco: il menu sparisce e la camera va sulla vista del gioco
    /// </summary>
    public void EntraInGioco()
    {
        // Clearing the recorded menu makes the next Escape reach the isInGioco branch and close
        // the scene.
        ImpostaMenuAperto(null);
        isInGioco = true;
        SetSfondoAttivo(false);
        cameraController.SwitchTo("GameView", Eclissi.Shared.CameraLooking.Controller.CameraSwitchType.SmoothEaseInOut);
    }

    /// <summary>
    /// Il menu ricompare (dopo la fine o l'uscita da un gioco)
    /// </summary>
    private void MostraMenu()
    {
        isInGioco = false;
        ImpostaMenuAperto(null);
        SetSfondoAttivo(true);
        SetInterazioneAttiva(true);

        // Dopo una partita finita il menu, se è il momento, chiede se l'app piace
        if (chiediValutazione)
        {
            // Cleared before opening, so the prompt is requested once per finished match whether
            // or not RateApp allows it.
            chiediValutazione = false;
            OpenMenuRateAppIfNeeded();
        }
    }

    /// <summary>
    /// Seconda opzione del menu del gioco selezionato: la scelta 1 vs 1 o contro la CPU
    /// </summary>
    public IEnumerator OpzioneDue()
    {
        // Runs only when iterated, for example as a coroutine: input is blocked while the menu
        // activates and restored one frame later.
        SetInterazioneAttiva(false);
        menuGiocoSelezionato.gameObject.SetActive(true);
        yield return null;
        SetInterazioneAttiva(true);
    }

    public void ImpostaMenuAperto(MenuInterfaccia menu)
    {
        menuAperto = menu;

        // menuGiocoSingle shares the GiocoSelezionato type; every menu not listed, such as the
        // rate or remove-ads menus, becomes Other.
        if (menu == null) tipoMenuAperto = TipoMenu.ScrollView;
        else if (menu == menuGiocoSelezionato || menu == menuGiocoSingle) tipoMenuAperto = TipoMenu.GiocoSelezionato;
        else if (menu == menuOpzioni) tipoMenuAperto = TipoMenu.Opzioni;
        else if (menu == menuSelettoreDifficolta) tipoMenuAperto = TipoMenu.SelettoreDifficolta;
        else if (menu == menuSuggerimenti) tipoMenuAperto = TipoMenu.Suggerimento;
        else tipoMenuAperto = TipoMenu.Other;
    }

    public void ApriMenuSuggerimenti()
    {
        menuSuggerimenti.Apri();
        // Recording after opening lets Escape close this menu instead of acting on the game or the
        // exit toast.
        ImpostaMenuAperto(menuSuggerimenti);
    }

    public void ApriMenuOpzioni()
    {
        menuOpzioni.Apri();
        ImpostaMenuAperto(menuOpzioni);
    }

    public void OpenMenuTutorialVideo()
    {
        menuTutorialVideo.Apri();
        // Initialized after Apri with the game currently selected in Controller.
        menuTutorialVideo.Initialize(Controller.Instance.giocoSelezionato);
        ImpostaMenuAperto(menuTutorialVideo);
    }

    public void PulsanteJindobluTiRingrazia()
    {
        AudioManager.Instance.Play(suonoAbbaio);
    }

    public void SetInterazioneAttiva(bool valore)
    {
        interazioneAttiva = valore;
        intercettatore.SetActive(!valore);
    }

    public void SetSfondoAttivo(bool valore)
    {
        // Only the Canvas component is toggled; its GameObject stays active.
        canvasScrollView.enabled = valore;
    }

    public void CompariToastUscita()
    {
        isToastExitAttivo = true;
        toastUscita.SetActive(true);
        // The timer is tied to toastUscita and clears both the flag and the visible toast
        // together.
        LeanTween.delayedCall(toastUscita, DURATA_TOAST_USCITA, () =>
        {
            isToastExitAttivo = false;
            toastUscita.SetActive(false);
        });
    }

    private bool IsToastUscitaAttivo() => isToastExitAttivo;

    internal void OpenMenuPremiumGame(Gioco gioco, bool playAgain)
    {
        menuPremiumGame.Open(gioco, playAgain);
        ImpostaMenuAperto(menuPremiumGame);
    }

    public void OpenMenuRemoveAds(bool afterInterstitial)
    {
        menuRemoveAds.Open(afterInterstitial);
        ImpostaMenuAperto(menuRemoveAds);
    }

    /// <summary>
    /// Dopo abbastanza partite (RateApp) chiede se l'app piace: con rateAppUseOld del remote config la richiesta
    /// vecchia (vota, più tardi, non mi piace), altrimenti "ti piace l'app?", che porta alle stelle o al feedback
    /// </summary>
    internal void OpenMenuRateAppIfNeeded()
    {
        // If Ask returns false, nothing opens and menuAperto keeps its previous value.
        if (!RateApp.instance.Ask()) return;

        MenuInterfaccia menu = RemoteConfigModel.instance.rateAppUseOld ? menuRateApp : menuEnjoyApp;
        menu.Apri();
        ImpostaMenuAperto(menu);
    }

    internal void OpenMenuRateAppV4()
    {
        menuRateAppV4.Open();
        ImpostaMenuAperto(menuRateAppV4);
    }

    internal void OpenMenuDislikeFeedback()
    {
        menuDislikeFeedback.Open();
        ImpostaMenuAperto(menuDislikeFeedback);
    }

    internal void OpenMenuToast(StringaTradotta message)
    {
        // Not recorded through ImpostaMenuAperto, so menuAperto keeps its previous value and
        // Escape does not target the toast.
        menuToast.Open(message);
    }
}
