/*
 * Builds the main game scene in code: it creates the audio, ad and purchase managers, the
 * Controller and the ControllerMenu, then makes each UI object with the Costruttore helpers and
 * assigns it to the field that the Controller, the menu or a panel component reads. Most panels
 * are switched off right after they are made, so the scene starts on the menu and other code turns
 * them on later. The order of the steps matters: AudioManager, AdManager and OpzioniManager are
 * reached through their Instance only after their objects exist, and GiochiPremium is read while
 * the game buttons are built. Each game in Giochi.Tutti gets one button in either the two-player
 * or the one-player container, and the same order is written into the A/B test component.
 */
using System.Linq;
using CalveNor.TalviDex;
using CalveNor.TalviDex.ABTests;
using CalveNor.TalviDex.Menus;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using static Host.Costruttore;
using CameraController = Eclissi.Shared.CameraLooking.Controller;

namespace Host
{
    public static partial class Scene
    {
        /// <summary>
        /// I giochi che l'host costruisce come premium (premium e Advance nell'inspector): bloccati finché non si pagano
        /// </summary>
        public static readonly System.Collections.Generic.HashSet<string> GiochiPremium = new();

        /// <summary>
        /// La scena principale ("Gioco"): il Controller con la sua interfaccia (punti, turni, vittoria, uscita),
        /// il menu con i due pannelli dei giochi, il popup del consenso, la scelta 2 giocatori / CPU e la difficoltà.
        /// </summary>
        private static void CostruisciGioco()
        {
            // The next line reads AudioManager.Instance, so this object has to be made first; the
            // three press sounds are then assigned as a fresh list.
            Oggetto("AudioManager", null, typeof(AudioManager));
            AudioManager.Instance.soundEffectsSubstitutePopItPress = new() { "popItPress", "popItPress1", "popItPress2" };
            // Made before the purchase wiring below, which hands AdManager.Instance.RimuoviAds to
            // the store callback.
            Oggetto("AdManager", null, typeof(AdManager));

            // Lo store: il prodotto che toglie la pubblicità (negli asset Resources del progetto)
            var iap = Oggetto("IAPManager").AddComponent<IAPManager>();
            // A single non-consumable product, whose id matches the PurchaseProduct registered
            // just below under the same "noAds" key.
            iap.listaProdotti = new[] { new ProdottoIAP { id = "noAds", tipoProdotto = UnityEngine.Purchasing.ProductType.NonConsumable } };
            var noAds = ScriptableObject.CreateInstance<PurchaseProduct>();
            noAds.id = "noAds";
            Resources.Register("noAds", noAds);

            // Created here, after the store, because the success callback below needs its
            // BottoneRemoveAdPremuto method.
            var controller = Oggetto("Controller").AddComponent<Controller>();
            // Acquistato (o restituito dallo store all'avvio, se già pagato) toglie la pubblicità: i legami dell'inspector
            iap.listaProdotti[0].callbackSuccesso = new UnityEngine.Events.UnityEvent();
            // AddPersistentListener, from the editor's UnityEventTools, stores the target and
            // method in the event's serialized data, the same form an inspector binding takes; the
            // Controller's handler is added before the AdManager's.
            UnityEventTools.AddPersistentListener(iap.listaProdotti[0].callbackSuccesso, controller.BottoneRemoveAdPremuto);
            UnityEventTools.AddPersistentListener(iap.listaProdotti[0].callbackSuccesso, AdManager.Instance.RimuoviAds);
            var ui = Canvas("UI");
            var menu = Oggetto("Menu").AddComponent<ControllerMenu>();
            // The Controller keeps the ControllerMenu component and, separately, the GameObjects
            // of the canvas and of the menu.
            controller.controllerMenu = menu;
            controller.UI = ui.gameObject;
            controller.menu = menu.gameObject;
            controller.coloreRosso = Color.red;
            controller.coloreBlu = Color.blue;

            // Punti, turni e vittoria
            controller.UI_gruppoPunteggio = OggettoUI("Punteggio", ui.transform);
            controller.UI_gruppoPunteggioTwo = OggettoUI("PunteggioDue", controller.UI_gruppoPunteggio.transform);
            controller.UI_gruppoPunteggioSingle = OggettoUI("PunteggioSingolo", controller.UI_gruppoPunteggio.transform);
            controller.scrittaPuntiROSSO = Scritta("PuntiRosso", controller.UI_gruppoPunteggioTwo.transform, "0");
            controller.scrittaPuntiBLU = Scritta("PuntiBlu", controller.UI_gruppoPunteggioTwo.transform, "0");
            controller.scrittaPuntiSingle = Scritta("PuntiSingolo", controller.UI_gruppoPunteggioSingle.transform, "0");
            controller.turnoGiocatoreRosso = OggettoUI("TurnoRosso", ui.transform);
            controller.turnoGiocatoreRossoBlocco = OggettoUI("TurnoRossoBlocco", ui.transform);
            controller.turnoGiocatoreBlu = OggettoUI("TurnoBlu", ui.transform);
            controller.turnoGiocatoreBluBlocco = OggettoUI("TurnoBluBlocco", ui.transform);
            controller.vittoriaRossa = OggettoUI("VittoriaRossa", ui.transform);
            controller.vittoriaBlu = OggettoUI("VittoriaBlu", ui.transform);
            controller.vittoriaNone = OggettoUI("Pareggio", ui.transform);
            // All seven turn and result indicators, the draw panel Pareggio included, start
            // switched off.
            foreach (var oggetto in new[] { controller.turnoGiocatoreRosso, controller.turnoGiocatoreRossoBlocco, controller.turnoGiocatoreBlu,
                         controller.turnoGiocatoreBluBlocco, controller.vittoriaRossa, controller.vittoriaBlu, controller.vittoriaNone })
                oggetto.SetActive(false);
            // The victory sound gets its own AudioSource child under the canvas, loaded with the
            // "vittoria" clip.
            controller.suonoVittoria = Oggetto("SuonoVittoria", ui.transform, typeof(AudioSource)).GetComponent<AudioSource>();
            controller.suonoVittoria.clip = Suono("vittoria");

            // Uscita dal gioco
            controller.UI_gruppoUscita = OggettoUI("Uscita", ui.transform);
            // The exit button calls the Controller's ChiudiScena; the whole exit group and the
            // score group are then hidden.
            Bottone("Esci", controller.UI_gruppoUscita.transform, controller.ChiudiScena);
            controller.UI_gruppoUscita.SetActive(false);
            controller.UI_gruppoPunteggio.SetActive(false);

            // Il conto alla rovescia
            var cooldown = OggettoUI("Cooldown", ui.transform).AddComponent<Cooldown>();
            cooldown.overlay = OggettoUI("Overlay", cooldown.transform);
            cooldown.tre = OggettoUI("3", cooldown.overlay.transform);
            cooldown.due = OggettoUI("2", cooldown.overlay.transform);
            cooldown.uno = OggettoUI("1", cooldown.overlay.transform);
            cooldown.via = OggettoUI("Via", cooldown.overlay.transform);
            cooldown.overlay.SetActive(false);
            // A chained assignment: the device and the editor duration are both 0.5, so the two
            // never differ in this scene.
            cooldown.durataSecondo = cooldown.durataSecondoInEditor = 0.5f;
            controller.cooldown = cooldown;

            // The Loading object carries a Loader component and starts hidden, as does the exit
            // toast after it.
            controller.loading = OggettoUI("Loading", ui.transform, typeof(Loader));
            controller.loading.SetActive(false);
            controller.toastUscita = OggettoUI("ToastUscita", ui.transform);
            controller.toastUscita.SetActive(false);
            // The canvas button calls the Controller's RimuoviAds; the thank-you object the
            // Controller holds starts hidden.
            controller.pulsanteRimuoviAd = Bottone("RimuoviAds", ui.transform, controller.RimuoviAds).gameObject;
            controller.pulsanteGrazieDellAcquisto = OggettoUI("GrazieDellAcquisto", ui.transform);
            controller.pulsanteGrazieDellAcquisto.SetActive(false);

            // La barra in alto: il logo, e sotto il bottone che toglie la pubblicità e il grazie
            var topBar = Canvas("TopBar").gameObject;
            topBar.SetActive(false);
            var logo = OggettoUI("Logo", topBar.transform);
            controller.topBar = topBar.AddComponent<TopBar>();
            // The bar's own remove-ads button calls TopBar.RemoveAds, separately from the canvas
            // button wired above.
            Bottone("RimuoviAdsBarra", logo.transform, controller.topBar.RemoveAds);
            OggettoUI("AdsRimosse", logo.transform).SetActive(false);
            OggettoUI("GrazieBarra", logo.transform).SetActive(false);
            topBar.SetActive(true);

            // I due pannelli dei giochi (2 giocatori, 1 giocatore)
            var canvasScrollView = Canvas("ScrollView", menu.transform);
            var scrollView = OggettoUI("MenuScrollView", canvasScrollView.transform, typeof(ScrollRect), typeof(RectMask2D));
            var contenutoScroll = OggettoUI("ContenutoScroll", scrollView.transform);
            controller.menuScrollView = contenutoScroll; // i pannelli sono i suoi figli, come li cerca UpdateIsPremium
            controller.mascheraScrollView = scrollView.GetComponent<RectMask2D>();
            var pannelli = new GameObject[2];
            var contenitori = new BottoneGiocoContainer[2];
            // Index 0 is the two-player panel and index 1 the one-player panel; the same indexes
            // pick the container later, in the game loop.
            for (int p = 0; p < 2; p++)
            {
                pannelli[p] = OggettoUI(p == 0 ? "Giochi2Giocatori" : "Giochi1Giocatore", contenutoScroll.transform);
                contenitori[p] = OggettoUI("Contenuto", pannelli[p].transform).AddComponent<BottoneGiocoContainer>();
            }
            var scroll = scrollView.GetComponent<ScrollRect>();
            // The cast needs the content object's transform to be a RectTransform; the ScrollRect
            // moves this content when the view scrolls.
            scroll.content = (RectTransform)contenutoScroll.transform;
            // Each container is stored twice, once as a GameObject and once as a
            // BottoneGiocoContainer.
            controller.gamesContainer = contenitori[0].gameObject;
            controller.singleGamesContainer = contenitori[1].gameObject;
            controller.gameButtonsContainer = contenitori[0];
            controller.singleGameButtonsContainer = contenitori[1];

            // Il menu
            menu.canvasScrollView = canvasScrollView;
            // The interceptor and the end-of-match view sit on the main canvas, not under the
            // menu; the exit toast is the same object the Controller holds.
            menu.intercettatore = OggettoUI("Intercettatore", ui.transform);
            menu.toastUscita = controller.toastUscita;
            menu.cameraController = Oggetto("CameraController", menu.transform).AddComponent<CameraController>();
            // The menu's AllScrolls holds just this one PannelliScroll, tied to the same
            // ScrollRect.
            var pannelliScroll = scrollView.AddComponent<PannelliScroll>();
            pannelliScroll.scrollRect = scroll;
            menu.AllScrolls = new[] { pannelliScroll };
            menu.IconBack = OggettoUI("IconBack", ui.transform, typeof(Image)).GetComponent<Image>();
            menu.IconPanel = OggettoUI("IconPanel", ui.transform, typeof(Image)).GetComponent<Image>();
            // The CanvasGroup is added together with the object, so the VistaLerp added next finds
            // it and keeps it in canvasGroup.
            menu.gvFinePartita = OggettoUI("FinePartita", ui.transform, typeof(CanvasGroup)).AddComponent<VistaLerp>();
            menu.gvFinePartita.canvasGroup = menu.gvFinePartita.GetComponent<CanvasGroup>();
            menu.suonoAbbaio = Suono("abbaio");
            // Built by two other methods of this class, each handed the menu and the main canvas.
            CostruisciMenuValutazione(menu, ui.transform);
            CostruisciHouseAd(menu, ui.transform);

            // Il gioco scelto: 2 giocatori o contro la CPU (a un giocatore un solo bottone)
            menu.menuGiocoSelezionato = MenuGiocoSelezionato("MenuGiocoSelezionato", ui.transform, true);
            menu.menuGiocoSingle = MenuGiocoSelezionato("MenuGiocoSingolo", ui.transform, false);
            controller.menuGiocoSelezionato = menu.menuGiocoSelezionato.gameObject;

            // Il livello successivo dei giochi a un giocatore, dopo un livello vinto
            var livelloSuccessivo = OggettoUI("MenuLivelloSuccessivo", ui.transform).AddComponent<MenuSingleGameNextLevel>();
            // A level text and a button calling ProssimoLivello; the panel starts hidden, and the
            // menu reaches it through menuSingleGameNextLevel.
            livelloSuccessivo.livello = Scritta("Livello", livelloSuccessivo.transform);
            Bottone("ProssimoLivello", livelloSuccessivo.transform, livelloSuccessivo.ProssimoLivello);
            livelloSuccessivo.gameObject.SetActive(false);
            menu.menuSingleGameNextLevel = livelloSuccessivo;

            // La difficoltà della CPU
            var selettore = OggettoUI("MenuSelettoreDifficolta", ui.transform).AddComponent<MenuSelettoreDifficolta>();
            // Whole numbers from 0 to 2 give the slider three positions: 0, 1 and 2. The 600 by 80
            // size is the same one Cursore gives the option sliders.
            selettore.slider = OggettoUI("Difficolta", selettore.transform, typeof(Slider)).GetComponent<Slider>();
            ((RectTransform)selettore.slider.transform).sizeDelta = new Vector2(600, 80);
            selettore.slider.minValue = 0;
            selettore.slider.maxValue = 2;
            selettore.slider.wholeNumbers = true;
            selettore.difficoltaButton = Scritta("DifficoltaScelta", selettore.transform);
            Bottone("Gioca", selettore.transform, selettore.Gioca);
            selettore.gameObject.SetActive(false);
            menu.menuSelettoreDifficolta = selettore;

            // Le opzioni: i volumi (dalle impostazioni dell'app) e la qualità, tenute nei PlayerPrefs; il menu che le cambia
            var opzioni = Oggetto("OpzioniManager").AddComponent<OpzioniManager>();
            var audio = AppSetting.Local.Audio;
            // Each volume starts from the value stored in the app's local audio settings.
            opzioni.opzioniAudio = new OpzioniAudio { volume = audio.MasterVolume.value, volumeMusica = audio.MusicVolume.value, volumeSFX = audio.SfxVolume.value };
            // Graphics start with a 60 fps cap, a render scale of 1 and 4x MSAA.
            opzioni.opzioniGrafiche = new OpzioniGrafiche { fpsMassimi = 60, renderScale = 1, antialias = MsaaQuality._4x };
            opzioni.eventoApplicaImpostazioni = new UnityEvent();
            // Imposta is handed the field name as a string; the render pipeline asset is a new URP
            // asset created in code.
            Imposta(opzioni, "impostazioniRenderPipeline", ScriptableObject.CreateInstance<UniversalRenderPipelineAsset>());
            menu.menuOpzioni = OggettoUI("MenuOpzioni", ui.transform).AddComponent<MenuInterfaccia>();
            // The volume sliders run from 0 to 1 and the quality slider from 0.1 to 2. Each reader
            // lambda reads the option's current value when settings are applied, so the slider
            // shows the value in force.
            Cursore("VolumeGlobale", menu.menuOpzioni.transform, 0, 1, opzioni.SetVolumeGlobale, () => opzioni.opzioniAudio.volume);
            Cursore("VolumeMusica", menu.menuOpzioni.transform, 0, 1, opzioni.SetVolumeMusica, () => opzioni.opzioniAudio.volumeMusica);
            Cursore("VolumeEffetti", menu.menuOpzioni.transform, 0, 1, opzioni.SetVolumeSFX, () => opzioni.opzioniAudio.volumeSFX);
            Cursore("Qualita", menu.menuOpzioni.transform, 0.1f, 2, opzioni.SetRenderScale, () => opzioni.opzioniGrafiche.renderScale);
            menu.menuOpzioni.gameObject.SetActive(false);
            // The options menu starts hidden and opens through the menu's ApriMenuOpzioni, called
            // by this button on the main canvas.
            Bottone("Opzioni", ui.transform, menu.ApriMenuOpzioni);

            // Il popup del consenso
            var menuStart = OggettoUI("MenuStart", ui.transform).AddComponent<MenuStart>();
            var popup = OggettoUI("Popup", menuStart.transform);
            // The two popup buttons call PlayPressed and PlayRejectPressed on the same MenuStart;
            // the popup itself starts hidden.
            Bottone("Play", popup.transform, menuStart.PlayPressed);
            Bottone("NoAnnunciPersonalizzati", popup.transform, menuStart.PlayRejectPressed);
            popup.SetActive(false);
            menuStart.debug_UI_AD_PlayMenuFinish = Suono("play");

            // L'aggiornamento richiesto (la versione dell'app è tra le scadute del remote config): il bottone porta allo store
            var aggiornamento = OggettoUI("MenuUpdateRequired", ui.transform).AddComponent<MenuUpdateRequired>();
            Bottone("Aggiorna", OggettoUI("AggiornamentoRichiesto", aggiornamento.transform).transform, aggiornamento.StorePressed);
            // The panel's only child is the AggiornamentoRichiesto object made on the line above,
            // so this hides the notice while the MenuUpdateRequired component stays active.
            aggiornamento.transform.GetChild(0).gameObject.SetActive(false);
            menu.menuUpdateRequired = aggiornamento;

            // L'interruttore degli annunci personalizzati (la risposta al consenso si può cambiare)
            var annunci = Bottone("AnnunciPersonalizzati", ui.transform, null);
            // The On child, with its Spunta image, and the Off child are the two looks of the
            // switch.
            var acceso = OggettoUI("On", annunci.transform, typeof(Image));
            OggettoUI("Spunta", acceso.transform, typeof(Image));
            OggettoUI("Off", annunci.transform);
            var interruttore = annunci.gameObject.AddComponent<TargetedAdsButton>();
            Imposta(interruttore, "suonoClick", Suono("click"));
            annunci.onClick.AddListener(interruttore.Pressed);

            // I bottoni dei giochi, nell'ordine dell'A/B test
            var ordine = Oggetto("GamesOrder", null, typeof(ActivateDeactivateGames));
            var abTest = ordine.AddComponent<GamesOrderABTest>();
            foreach (var gioco in Giochi.Tutti)
            {
                // One-player games go to panel 1 and every other player count goes to panel 0, so
                // a three-player game, for example, lands among the two-player ones.
                var pannello = gioco.numeroGiocatori == 1 ? 1 : 0;
                var menuGioco = pannello == 0 ? menu.menuGiocoSelezionato : menu.menuGiocoSingle;
                // The lambda captures this iteration's gioco and menuGioco and reads
                // Controller.Instance only when the button is clicked; the scene is selected
                // before the menu opens.
                var bottone = Bottone(gioco.parole.titolo, contenitori[pannello].transform, () =>
                {
                    Controller.Instance.SelezionaScena(gioco);
                    menuGioco.Apri();
                });
                bottone.gameObject.AddComponent<BottoneGioco>().gioco = gioco;
                // Both flags are set from GiochiPremium by title, so the set has to be filled
                // before this method runs; a title not in the set clears both flags.
                gioco.premium.value = gioco.Advance.value = GiochiPremium.Contains(gioco.parole.titolo);
                // The hidden Premium badge is moved to first sibling, so among the button's
                // children it is drawn first, behind the rest.
                var badge = OggettoUI("Premium", bottone.transform);
                badge.SetActive(false);
                badge.transform.SetAsFirstSibling();
            }
            // Runs after every button exists; passing true to GetComponentsInChildren also
            // collects buttons under inactive objects.
            foreach (var contenitore in contenitori)
                Imposta(contenitore, "gameButtons", contenitore.GetComponentsInChildren<BottoneGioco>(true));
            // Each title is followed by a comma, the last one included: titles A and B give
            // "A,B,".
            abTest.gamesOrder = string.Concat(Giochi.Tutti.Select(g => g.parole.titolo + ","));

            // Condivisione, link, store, suggerimenti, video tutorial
            CostruisciCondividi(controller, menu, ui.transform);

            // Gli altri giochi dello studio, aperti dal loro bottone nel menu
            Studio.CostruisciMoreGames(controller, ui.transform);

            // Lo schermo: gli FPS sbloccati fino alla frequenza dello schermo, il contatore che li scrive in 'Fps',
            // e gli aloni dei tocchi (uno per dito) con il dito sul primo
            Oggetto("SbloccaFPS").AddComponent<SbloccaFPS>().maxFPS = 120;
            // The counter uses a 0.5 threshold on its timer, and each text it produces goes
            // through eventoAggiornaScritta into the Fps label on the main canvas.
            var contatore = Oggetto("FpsCounter").AddComponent<FpsCounter>();
            contatore.sogliaTimer = 0.5f;
            contatore.mostraFPS = true;
            contatore.percentualeGrandezzaFont = 2;
            contatore.eventoAggiornaScritta = new UnityEventStringa();
            var scrittaFps = Scritta("Fps", ui.transform);
            contatore.eventoAggiornaScritta.AddListener(testo => scrittaFps.text = testo);
            var tocchi = Canvas("Tocchi").gameObject.AddComponent<VisualizzatoreTocchi>();
            // At most five fingers are shown; halos are placed under Aloni, and targetDito is the
            // PuntoDito object.
            tocchi.numeroDitaMassime = 5;
            tocchi.prefabAlone = Frames.CreatePrefab("AloneTocco");
            tocchi.prefabDito = Frames.CreatePrefab("DitoTocco");
            tocchi.containerAloni = OggettoUI("Aloni", tocchi.transform).transform;
            tocchi.targetDito = OggettoUI("PuntoDito", tocchi.transform).transform;

            // Il torneo, aperto dal suo bottone nel menu
            CostruisciTorneo(canvasScrollView.transform);
        }

        /// <summary>
        /// Un cursore delle opzioni: cambia l'opzione e mostra il valore applicato (caricato all'avvio o appena scelto)
        /// </summary>
        private static void Cursore(string nome, Transform padre, float minimo, float massimo, UnityAction<float> azione, System.Func<float> valore)
        {
            // The 600 by 80 size matches the difficulty slider.
            var slider = OggettoUI(nome, padre, typeof(Slider)).GetComponent<Slider>();
            ((RectTransform)slider.transform).sizeDelta = new Vector2(600, 80);
            slider.minValue = minimo;
            slider.maxValue = massimo;
            // Moving the slider calls azione straight away with the new value.
            slider.onValueChanged.AddListener(azione);
            // Applied settings are written back with SetValueWithoutNotify, which does not fire
            // onValueChanged, so loading a value does not call the setter again. Because this line
            // reaches OpzioniManager.Instance, Cursore must run after OpzioniManager has been
            // created.
            OpzioniManager.Instance.eventoApplicaImpostazioni.AddListener(() => slider.SetValueWithoutNotify(valore()));
        }

        /// <summary>
        /// Builds a hidden panel for the chosen game with a title text. With dueGiocatori true it
        /// adds a two-player button and a CPU button; with false it adds only a Gioca button, which
        /// calls GiocaControGiocatore, the same method as the two-player button.
        /// </summary>
        private static MenuGiocoSelezionato MenuGiocoSelezionato(string nome, Transform padre, bool dueGiocatori)
        {
            var menu = OggettoUI(nome, padre).AddComponent<MenuGiocoSelezionato>();
            menu.titolo = Scritta("Titolo", menu.transform);
            if (dueGiocatori)
            {
                Bottone("DueGiocatori", menu.transform, menu.GiocaControGiocatore);
                Bottone("ControCPU", menu.transform, menu.GiocaControCPU);
            }
            else Bottone("Gioca", menu.transform, menu.GiocaControGiocatore);
            menu.gameObject.SetActive(false);
            return menu;
        }
    }
}
