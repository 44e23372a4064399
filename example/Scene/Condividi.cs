using System;
using System.Linq;
using CalveNor.TalviDex.Loader;
using CalveNor.TalviDex.Menus;
using EasyMobile;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static Host.Costruttore;

namespace Host
{
    public static partial class Scene
    {
        /// <summary>
        /// La pagina della privacy e dei termini nel web view (scena "Loader", che resta caricata): i bottoni Privacy e Termini
        /// del caricatore la aprono; il rettangolo WebViewClientRect del contenuto dà il posto del web view
        /// </summary>
        private static void CostruisciWebView(TalviDexLoaderView loaderView)
        {
            var canvas = Canvas("LoaderUI");
            var oggetto = OggettoUI("MenuWebView", canvas.transform);
            oggetto.SetActive(false);
            var menuWebView = oggetto.AddComponent<MenuWebView>();
            var titolo = Scritta("TitoloWebView", oggetto.transform, "pagina");
            var traduzione = titolo.gameObject.AddComponent<Traduzione_UI>();
            traduzione.textMP = titolo;
            Imposta(menuWebView, "titleText", titolo);
            Imposta(menuWebView, "titleL10nUI", traduzione);
            var contenuto = OggettoUI("Contenuto", oggetto.transform);
            ((RectTransform)OggettoUI("WebViewClientRect", contenuto.transform).transform).sizeDelta = new Vector2(900, 1400);
            Imposta(menuWebView, "contentRectTransform", contenuto.transform);
            menuWebView.privacyPolicyL10n = Stringa("privacy policy");
            menuWebView.termsL10n = Stringa("terms of use");
            oggetto.SetActive(true);
            Imposta(loaderView, "menuWebView", menuWebView);
            Bottone("Privacy", canvas.transform, loaderView.OpenMenuWebViewPrivacyPolicy);
            Bottone("Termini", canvas.transform, loaderView.OpenMenuWebViewTerms);
            Bottone("ChiudiWebView", canvas.transform, menuWebView.Chiudi);
        }

        /// <summary>
        /// Nel menu: Condividi (lo screenshot), Link (la pagina dello studio), Suggerimenti (il menu che li manda al server);
        /// nel menu del gioco scelto: Store (la pagina dell'app sullo store) e TutorialVideo (il video del gioco)
        /// </summary>
        private static void CostruisciCondividi(Controller controller, ControllerMenu menu, Transform ui)
        {
            Bottone("Condividi", ui, Oggetto("Sharing", null, typeof(Sharing)).GetComponent<Sharing>().Share);
            var link = Bottone("Link", ui, null);
            var apriLink = link.gameObject.AddComponent<ApriLinkUrl>();
            apriLink.url = "https://www.studio.example/";
            link.onClick.AddListener(apriLink.ApriLink);
            Bottone("Store", menu.menuGiocoSelezionato.transform, controller.OpenAppStore);
            Bottone("TutorialVideo", menu.menuGiocoSelezionato.transform, menu.OpenMenuTutorialVideo);

            // Il suggerimento: il campo, il bottone Invia (bloccato a campo vuoto) e il grazie
            Oggetto("Manager", null, typeof(Manager));
            var oggetto = OggettoUI("MenuSuggerimenti", ui);
            oggetto.SetActive(false);
            var suggerimento = oggetto.AddComponent<MenuSuggestion>();
            var campo = OggettoUI("CampoSuggerimento", oggetto.transform, typeof(Image)).AddComponent<TMP_InputField>();
            campo.textComponent = Scritta("Testo", campo.transform);
            var segnaposto = Scritta("Segnaposto", campo.transform, "scrivi qui");
            segnaposto.gameObject.AddComponent<Traduzione_UI>().textMP = segnaposto;
            campo.placeholder = segnaposto;
            UnityEventTools.AddPersistentListener(campo.onValueChanged, _ => suggerimento.ValidaInputField());
            suggerimento.inputField = campo;
            var invia = OggettoUI("Invia", oggetto.transform, typeof(Image)).AddComponent<Bottone>();
            Imposta(invia, "attivo", true);
            Imposta(invia, "interactable", true);
            UnityEventTools.AddPersistentListener(invia.callback.onTap.evento, suggerimento.Invia);
            suggerimento.bottoneInvia = invia;
            suggerimento.stringaRingraziamento = Stringa("Grazie del suggerimento!");
            suggerimento.ringraziamento = OggettoUI("Ringraziamento", oggetto.transform);
            suggerimento.ringraziamento.SetActive(false);
            Bottone("ChiudiSuggerimenti", oggetto.transform, suggerimento.Chiudi);
            menu.menuSuggerimenti = suggerimento;
            Bottone("Suggerimenti", ui, menu.ApriMenuSuggerimenti);

            // Il video tutorial del gioco scelto: il player lo carica dall'indirizzo del gioco
            var tutorial = OggettoUI("MenuTutorialVideo", ui).AddComponent<MenuTutorialVideo>();
            tutorial.immagineBanner = OggettoUI("Banner", tutorial.transform, typeof(Image)).GetComponent<Image>();
            tutorial.immagineBannerMirror = OggettoUI("BannerMirror", tutorial.transform, typeof(Image)).GetComponent<Image>();
            tutorial.immagineMaschera = OggettoUI("Maschera", tutorial.transform, typeof(Image)).GetComponent<Image>();
            tutorial.backgroundImage = OggettoUI("Sfondo", tutorial.transform, typeof(RawImage)).GetComponent<RawImage>();
            tutorial.gameName = Scritta("NomeGioco", tutorial.transform).gameObject.AddComponent<Traduzione_UI>();
            tutorial.gameName.textMP = tutorial.gameName.GetComponent<TMP_Text>();
            var video = OggettoUI("Video", tutorial.transform, typeof(RawImage)).AddComponent<VideoStreaming>();
            tutorial.videoStreaming = video;
            video.rawImage = video.GetComponent<RawImage>();
            video.thumbnailRawImage = OggettoUI("Thumbnail", video.transform, typeof(RawImage)).GetComponent<RawImage>();
            video.videoPlayer = video.gameObject.AddComponent<VideoPlayer>();
            video.videoPlayer.playOnAwake = false;
            video.timeOutRichiestaConnessione = 10;
            video.eventoOnPlay = new UnityEngine.Events.UnityEvent();
            Bottone("ChiudiVideo", tutorial.transform, tutorial.Chiudi);
            tutorial.gameObject.SetActive(false);
            menu.menuTutorialVideo = tutorial;
            foreach (var gioco in Giochi.Tutti)
            {
                gioco.imgSfondo = Immagine("sfondo" + gioco.name);
                gioco.VideoTutorial.videoUrl = IndirizzoServer + "/video/" + gioco.name + ".mp4";
            }
        }

        private static StringaTradotta Stringa(string testo)
        {
            var stringa = ScriptableObject.CreateInstance<StringaTradotta>();
            stringa.listaTraduzioni = new[] { new Traduzione { testo = testo } };
            return stringa;
        }

        /// <summary>
        /// Il server dello studio su questa macchina, dall'impostazione dei suggerimenti (http://localhost:PORTA)
        /// </summary>
        public static string IndirizzoServer => new Uri(AppSetting.Local.Suggestions.Server.value).GetLeftPart(UriPartial.Authority);
    }

    /// <summary>
    /// Condivisione, link, store, privacy, suggerimenti e video tutorial come li vede l'host
    /// </summary>
    public static class Condividi
    {
        /// <summary>
        /// "menu server ...": avvia i server dello studio su questa macchina (stubs/LocalServer, sulla porta dell'impostazione
        /// dei suggerimenti): i suggerimenti e i video tutorial dei giochi; toglie "server" dai passi
        /// </summary>
        public static LocalServer.Server AvviaServer(ref string[] args)
        {
            if (args.Length < 2 || args[1] != "server") return null;
            args = args.Where((_, i) => i != 1).ToArray();
            var server = new LocalServer.Server(new Uri(Scene.IndirizzoServer).Port)
                .Route(new Uri(AppSetting.Local.Suggestions.Server.value).AbsolutePath, r => "ok");
            foreach (var gioco in Giochi.Tutti) server.Route("/video/" + gioco.name + ".mp4", r => "");
            return server.Avvia();
        }

        /// <summary>
        /// Le condivisioni, le chiamate Java (il link), la pagina del web view, i suggerimenti arrivati al server e il video tutorial
        /// </summary>
        public static string Stato(LocalServer.Server server)
        {
            var webView = UnityEngine.Object.FindObjectOfType<WebViewObject>();
            var video = ControllerMenu.Instance.menuTutorialVideo.videoStreaming.videoPlayer;
            var suggerimenti = server == null ? "nessun server" : string.Join(", ", server.Ricevute
                .Where(r => r.Percorso == new Uri(AppSetting.Local.Suggestions.Server.value).AbsolutePath)
                .Select(r => "'" + Uri.UnescapeDataString(r.Corpo.Split('&').First(p => p.StartsWith("suggerimento=")).Substring(13)) + "'"));
            return $"Condivisi: {string.Join(", ", ScreenshotSharing.Shared)} | Java: {string.Join("; ", AndroidJavaObject.Calls)} | " +
                $"Web view: {webView?.Url ?? "nessuna"} | Suggerimenti ricevuti: {suggerimenti} | " +
                $"Video tutorial: {(string.IsNullOrEmpty(video.url) ? "nessuno" : video.url + (video.isPlaying ? " in riproduzione" : " fermo"))}";
        }
    }
}
