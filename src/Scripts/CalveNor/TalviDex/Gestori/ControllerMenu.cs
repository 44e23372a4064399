using CalveNor.TalviDex.Menus;
using UnityEngine;

public class ControllerMenu : Singleton<ControllerMenu>
{
    [SerializeField, Header("HeaderAttribute"), ReadOnly]
    private TipoMenu tipoMenuAperto;

    [SerializeField, ReadOnly] private MenuInterfaccia menuAperto;
    [ReadOnly] public bool interazioneAttiva;
    [ReadOnly] public bool isInGioco;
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
    public MenuInterfaccia menuTutorialVideo;

    [Header("HeaderAttribute")] public AudioClip suonoAbbaio;
    public GameObject intercettatore;
    public Canvas canvasScrollView;
    public GameObject toastUscita;

    private void Update()
    {
    }

    public void ImpostaMenuAperto(MenuInterfaccia menu)
    {
    }

    public void ApriMenuSuggerimenti()
    {
    }

    public void ApriMenuOpzioni()
    {
    }

    public void OpenMenuTutorialVideo()
    {
    }

    public void PulsanteJindobluTiRingrazia()
    {
    }

    public void SetInterazioneAttiva(bool valore)
    {
    }

    public void SetSfondoAttivo(bool valore)
    {
    }

    public void CompariToastUscita()
    {
    }

    private bool IsToastUscitaAttivo() => default;

    internal void OpenMenuPremiumGame(Gioco gioco, bool playAgain)
    {
    }

    public void OpenMenuRemoveAds(bool afterInterstitial)
    {
    }

    internal void OpenMenuToast(StringaTradotta message)
    {
    }
}
