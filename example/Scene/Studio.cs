/*
 * Runs a local server that answers the studio's download and image routes, and builds the menu
 * parts that call it, plus text reports of what those parts show. Avvia reads the host path and
 * port from the MoreGames.Server setting. One text file of device ids, one per line, backs both
 * the download count and device registration. CostruisciNelMenu and CostruisciMoreGames build
 * their URLs from that same setting, so the menu reaches these routes. MoreGames and NuovoGioco
 * read back what the built UI displays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using static Host.Costruttore;

namespace Host
{
    /// <summary>
    /// Il server dello studio (stubs/LocalServer) all'indirizzo dell'impostazione MoreGames.Server: le immagini dei suoi
    /// giochi, i download del gioco in arrivo (le installazioni contate, una per dispositivo, tenute nel suo file) e
    /// quanti ne servono.
    /// </summary>
    public static class Studio
    {
        /// <summary>
        /// This total is what download_necessari.txt returns; the menu component starts with 1000
        /// until its own download replaces it through the success callback.
        /// </summary>
        public const int DOWNLOAD_NECESSARI = 100;

        /// <summary>
        /// I giochi di cui il server ha le immagini (bundle id)
        /// </summary>
        public static readonly string[] Giochi = { "com.examplestudio.knightam", "com.examplestudio.killme" };

        /// <summary>
        /// Every route hangs under the path of the setting's URL, and the server listens on that
        /// URL's port. The returned value is whatever Server.Avvia gives back once the routes are
        /// in place.
        /// </summary>
        public static LocalServer.Server Avvia(string fileInstallazioni)
        {
            var indirizzo = new Uri(AppSetting.Local.MoreGames.Server.value);
            var radice = indirizzo.AbsolutePath.TrimEnd('/');
            var server = new LocalServer.Server(indirizzo.Port)
                .Route(radice + "/download.php", _ => Installazioni(fileInstallazioni).Count.ToString())
                .Route(radice + "/download_necessari.txt", _ => DOWNLOAD_NECESSARI.ToString())
                .Route(radice + "/utenze.php", richiesta => Conta(fileInstallazioni, richiesta.Query));
            foreach (var gioco in Giochi)
                server.Route(radice + "/Videos/More%20games/Clip%20promozionali/Android/" + gioco + "/Thumbnail.png", _ => "PNG " + gioco);
            return server.Avvia();
        }

        /// <summary>
        /// A missing file gives an empty list, so the count is 0 until the first device is
        /// registered.
        /// </summary>
        private static List<string> Installazioni(string file) => File.Exists(file) ? File.ReadAllLines(file).ToList() : new List<string>();

        // Conta il dispositivo della richiesta (device_id=N) se è nuovo, e risponde col suo numero
        private static string Conta(string file, string query)
        {
            // For the query "x=1&device_id=42" the split gives ["x","1"] and ["device_id","42"],
            // so id is "42". A query without device_id gives "".
            var id = query.Split('&').Select(p => p.Split('=')).Where(p => p[0] == "device_id").Select(p => p[1]).FirstOrDefault() ?? "";
            // Reading the file and appending to it happen under one lock on a shared static array.
            // That makes check-then-append a single step for threads in this process, so two
            // requests with the same id cannot both append it.
            lock (Giochi)
            {
                // An empty id is never written, and an id already in the file is not written
                // again, so the line count is the number of distinct devices.
                if (id != "" && !Installazioni(file).Contains(id)) File.AppendAllLines(file, new[] { id });
            }
            // The id comes back whether or not it was new.
            return id;
        }

        /// <summary>
        /// Nel menu: il contatore dei download (col NetworkManager tra gli attrezzi del Controller) e il bottone del
        /// gioco in arrivo, che mostra i download dal server e scarica quanti ne servono all'avvio
        /// </summary>
        public static NewGameComing CostruisciNelMenu()
        {
            var server = AppSetting.Local.MoreGames.Server.value;
            // The NetworkManager sits under the Controller instance, so it lives as long as that
            // object does.
            Oggetto("NetworkManager", Controller.Instance.transform, typeof(NetworkManager));
            var contatore = Oggetto("DownloadCounter").AddComponent<DownloadCounter>();
            // The counter is pointed at the registration route.
            contatore.urlFilePHP = server + "/utenze.php";

            var ui = Controller.Instance.UI.transform;
            var bottone = Bottone("NuovoGioco", ui, null).gameObject;
            // The button stays inactive while its components are added and filled in, so their
            // Awake and OnEnable run only after every field below is set.
            bottone.SetActive(false);
            bottone.AddComponent<BottoneGioco>();
            var nuovo = bottone.AddComponent<NewGameComing>();
            nuovo.urlNumeroDownload = server + "/download.php";
            nuovo.urlNumeroDownloadNecessari = server + "/download_necessari.txt";
            // 1000 is the starting value, shown before the fetched text arrives through
            // ValoreDownloadNecessariScaricato.
            nuovo.downloadNecessari = 1000;
            nuovo.refreshAutomatico = true;
            nuovo.tempoRefreshAutomatico = 1;
            nuovo.blocco_barraDownload = OggettoUI("BarraDownload", bottone.transform);
            nuovo.sliderBarraDownload = OggettoUI("Barra", nuovo.blocco_barraDownload.transform, typeof(Slider)).GetComponent<Slider>();
            nuovo.sliderBarraDownload.maxValue = 100;
            nuovo.blocco_gameInDevelopment = OggettoUI("InSviluppo", bottone.transform);
            nuovo.scrittaDownloadAttuali = Scritta("DownloadAttuali", nuovo.blocco_gameInDevelopment.transform, "-");
            nuovo.scrittaDownloadNecessari = Scritta("DownloadNecessari", nuovo.blocco_gameInDevelopment.transform, "-");
            nuovo.pivotOggetto = OggettoUI("Pivot", bottone.transform, typeof(LimitaOggettoPivot), typeof(TextColor));
            nuovo.limiteCoordinataSotto = OggettoUI("LimiteSotto", bottone.transform).transform;
            // This text stays empty unless the failure callback writes the error string into it.
            // NuovoGioco reports it only when it is not empty.
            var offline = Scritta("MessaggioOffline", bottone.transform);

            var scarica = Oggetto("ScaricaDownloadNecessari", bottone.transform).AddComponent<ScaricaValoreInternet>();
            scarica.urlValoreDaScaricare = nuovo.urlNumeroDownloadNecessari;
            scarica.onStart = true;
            scarica.callbackSuccesso = new UnityEventStringa();
            // On success, the downloaded text of download_necessari.txt is passed to the button.
            // On failure, the failure string is written into the offline text.
            UnityEventTools.AddPersistentListener(scarica.callbackSuccesso, nuovo.ValoreDownloadNecessariScaricato);
            scarica.callbackFallimento = new UnityEventStringa();
            UnityEventTools.AddPersistentListener(scarica.callbackFallimento, offline.SetText);
            nuovo.scriptScaricaValore = scarica;
            // Activating the button here is what starts the download at start-up (onStart).
            bottone.SetActive(true);
            return nuovo;
        }

        /// <summary>
        /// Il bottone "MoreGames" del menu (Controller.MostraMoreGames) e la pagina che apre, un prefab in Resources:
        /// una scheda per ogni gioco della sua lista (il titolo, l'immagine scaricata dal server), il bottone "Chiudi"
        /// </summary>
        public static void CostruisciMoreGames(Controller controller, Transform ui)
        {
            Bottone("MoreGames", ui, controller.MostraMoreGames);

            // One card prefab, 900 by 400. MoreGames clones one card per game in its list.
            var scheda = Frames.CreatePrefab("Scheda", typeof(RectTransform));
            ((RectTransform)scheda.transform).sizeDelta = new Vector2(900, 400);
            var titolo = OggettoUI("Titolo", scheda.transform, typeof(Text)).GetComponent<Text>();
            var immagine = OggettoUI("Immagine", scheda.transform, typeof(RawImage)).GetComponent<RawImage>();
            var schedaMoreGames = scheda.AddComponent<SchedaMoreGames>();
            schedaMoreGames.scrittaTitolo = titolo;
            schedaMoreGames.rawImage = immagine;
            schedaMoreGames.videoPlayer = scheda.AddComponent<UnityEngine.Video.VideoPlayer>();
            schedaMoreGames.videoStreaming = scheda.AddComponent<VideoStreaming>();
            schedaMoreGames.videoStreaming.videoPlayer = schedaMoreGames.videoPlayer;
            schedaMoreGames.scriptLinkUrl = scheda.AddComponent<ApriLinkUrl>();

            var pagina = Frames.CreatePrefab("More games", typeof(RectTransform));
            var transizione = pagina.AddComponent<Transizione>();
            transizione.USCITA = true;
            transizione.animazioneUscita.MOVIMENTO = true;
            // When leaving, the page moves up 1920 units in half a second.
            transizione.animazioneUscita.movimento.vettoreMovimento = new Vector3(0, 1920, 0);
            transizione.animazioneUscita.movimento.parametri.durata = 0.5f;
            var moreGames = pagina.AddComponent<MoreGames>();
            moreGames.transizione = transizione;
            moreGames.contenutoScrollRect = (RectTransform)OggettoUI("Contenuto", pagina.transform).transform;
            moreGames.containerSchede = OggettoUI("Schede", moreGames.contenutoScrollRect).transform;
            moreGames.limiteVideoAlto = OggettoUI("LimiteVideoAlto", pagina.transform).transform;
            moreGames.limiteVideoBasso = OggettoUI("LimiteVideoBasso", pagina.transform).transform;
            (moreGames.limiteVideoAlto.localPosition, moreGames.limiteVideoBasso.localPosition) = (new Vector3(0, 960, 0), new Vector3(0, -960, 0));
            moreGames.prefabScheda = scheda;
            // The bundle ids come from Giochi, the same ids Avvia serves thumbnails for.
            moreGames.listaGiochi = new List<GiocoMoreGames> { GiocoMoreGames("Knight AM", Giochi[0]), GiocoMoreGames("Kill Me", Giochi[1]) };
            UnityEventTools.AddPersistentListener(Bottone("Chiudi", pagina.transform, null).onClick, moreGames.ChiudiMoreGames);
            // The page is made reachable through Resources under "Prefabs/More games".
            Resources.Register("Prefabs/More games", pagina);
        }

        private static GiocoMoreGames GiocoMoreGames(string titolo, string bundleId)
        {
            var gioco = ScriptableObject.CreateInstance<GiocoMoreGames>();
            gioco.titoloGioco = titolo;
            gioco.bundleId = bundleId;
            // The store link is made by appending the bundle id to the store page address.
            gioco.linkAndroid = "https://play.google.com/store/apps/details?id=" + bundleId;
            return gioco;
        }

        /// <summary>
        /// Le schede della pagina "more games" aperta: il titolo e se l'immagine è arrivata
        /// </summary>
        public static string MoreGames()
        {
            var pagina = UnityEngine.Object.FindObjectOfType<MoreGames>();
            // If no MoreGames component is found in the scene, the page counts as closed.
            if (pagina == null) return "More games: chiusa";
            // With both cards, the result looks like "More games: Knight AM (immagine sì), Kill Me
            // (immagine no)". "sì" means the RawImage has a texture.
            return "More games: " + string.Join(", ", pagina.GetComponentsInChildren<SchedaMoreGames>()
                .Select(s => $"{s.scrittaTitolo.text} (immagine {(s.rawImage.texture != null ? "sì" : "no")})"));
        }

        /// <summary>
        /// Il gioco in arrivo come lo mostra il suo bottone
        /// </summary>
        public static string NuovoGioco(NewGameComing nuovo)
        {
            // The offline message is found by its child name "MessaggioOffline", which
            // CostruisciNelMenu gives it.
            var offline = nuovo.transform.Find("MessaggioOffline").GetComponent<TMPro.TMP_Text>().text;
            return $"Nuovo gioco in arrivo: download {nuovo.scrittaDownloadAttuali.text} su {nuovo.scrittaDownloadNecessari.text} " +
                $"(barra {nuovo.sliderBarraDownload.value})" + (offline != "" ? " | offline: " + offline : "");
        }
    }
}
