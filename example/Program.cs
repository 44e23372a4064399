using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using CalveNor.TalviDex;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// L'host: fa la parte di Unity. Registra le scene (costruite in codice), carica la prima e fa girare i frame
    /// fino al menu, poi gioca come un giocatore: preme il gioco, sceglie 2 giocatori o la CPU e la difficoltà, e i passi.
    ///   dotnet run --project example                                           avvia l'app e mostra i giochi del menu
    ///   dotnet run --project example -- GIOCO [2p | cpu DIFFICOLTA] [passi...]   poi gioca (vedi Passi)
    ///   dotnet run --project example -- menu [passi...]                          poi i passi nel menu, i valori delle opzioni, i dati salvati
    ///                                                                            e le notifiche programmate
    ///   dotnet run --project example -- menu server [passi...]                   lo stesso con i server dello studio su questa macchina
    ///                                                                            (suggerimenti, video tutorial); poi cosa hanno ricevuto
    ///   dotnet run --project example -- premium GIOCO [passi...]                 il gioco è premium: i passi nel menu, se resta bloccato
    ///   dotnet run --project example -- scadute VERSIONI [passi...]              il remote config nomina le versioni scadute: i passi, se
    ///                                                                          l'aggiornamento è richiesto e quale store si è aperto
    ///   dotnet run --project example -- moregames [server] [passi...]            col server dello studio avviato (server) o fermo: i passi
    ///                                                                          nel menu, il gioco in arrivo e i suoi download
    /// </summary>
    public static class Programma
    {
        public static int Main(string[] args)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            if (args.Length > 1 && args[0] == "premium") return Premium(args[1], args[2..]);
            if (args.Length > 1 && args[0] == "scadute") return Scadute(args[1], args[2..]);
            if (args.Length > 0 && args[0] == "moregames") return MoreGames(args[1..]);
            if (args.Length > 1 && args[0] == "logstash") return Logstash(args[1..]);
            Avvia();
            Console.WriteLine("Giochi a 2 giocatori: " + string.Join(", ", GiochiDelPannello(0)));
            Console.WriteLine("Giochi a 1 giocatore: " + string.Join(", ", GiochiDelPannello(1)));
            if (args.Length == 0) return 0;
            if (args[0] == "menu")
            {
                using var server = Condividi.AvviaServer(ref args);
                Passi.Esegui(args[1..]);
                Frames.Run(1f);
                Console.WriteLine(Opzioni());
                Console.WriteLine(Salvataggio());
                Console.WriteLine(Valutazione());
                Console.WriteLine(Notifiche());
                Console.WriteLine(Schermo());
                Console.WriteLine(Pubblicita());
                Console.WriteLine(Condividi.Stato(server));
                return 0;
            }
            if (args[0] == "Torneo")
            {
                Console.WriteLine(Torneo.Gioca(args[1..]));
                return 0;
            }

            int passo = 1;
            Difficolta? difficolta = null;
            if (args.Length > 1 && args[1] == "2p") passo = 2;
            else if (args.Length > 2 && args[1] == "cpu")
            {
                difficolta = Enum.Parse<Difficolta>(args[2], true);
                passo = 3;
            }
            ScegliGioco(args[0], difficolta);
            Passi.Esegui(args[passo..]);
            Frames.Run(1f);
            Console.WriteLine(Valutazione());
            Console.WriteLine(Risultato());
            return 0;
        }

        /// <summary>
        /// Registra le scene e carica la prima ("Loader"), come Unity all'avvio; fa girare i frame finché il popup del
        /// consenso è su, preme Play e aspetta che il menu prenda l'input.
        /// </summary>
        public static void Avvia()
        {
            Scene.Registra();
            SceneManager.LoadScene(Scene.Loader);
            if (!Frames.RunUntil(() => GameObject.Find("Popup") != null, 30f))
                throw new InvalidOperationException("Il popup del consenso non è comparso");
            Passi.Tap(Passi.Trova("Play"));
            if (!Frames.RunUntil(() => ControllerMenu.Instance.interazioneAttiva && !ControllerMenu.Instance.isStartGame, 10f))
                throw new InvalidOperationException("Il menu non prende l'input");
        }

        /// <summary>
        /// Il menu con un gioco premium: l'host ne costruisce l'asset come quelli dei giochi a pagamento (premium e Advance),
        /// avvia l'app e fa i passi sul menu; l'ultima riga dice se il gioco è bloccato, quale gioco è stato scelto e se la
        /// pubblicità è stata tolta.
        /// </summary>
        public static int Premium(string titolo, string[] passi)
        {
            Scene.GiochiPremium.Add(titolo);
            Avvia();
            Passi.Esegui(passi);
            Frames.Run(1f);
            var bottone = Passi.Trova(titolo);
            Console.WriteLine($"{titolo}: {(bottone.GetComponent<Button>().interactable ? "sbloccato" : "bloccato")}, premium " +
                $"{(bottone.transform.GetChild(0).gameObject.activeSelf ? "sì" : "no")} | Gioco scelto: " +
                $"{(Controller.Instance.giocoSelezionato != null ? Controller.Instance.giocoSelezionato.parole.titolo : "nessuno")} | " +
                $"Pubblicità tolta: {(Controller.Instance.removeAds ? "sì" : "no")}");
            return 0;
        }

        /// <summary>
        /// Il remote config nomina le versioni scadute (separate da virgole, come le legge l'app): l'host avvia l'app fino
        /// al primo menu che compare (il consenso o l'aggiornamento richiesto) e fa i passi; l'ultima riga dice se
        /// l'aggiornamento è richiesto, quale pagina ha aperto (lo store) e se l'app si è chiusa.
        /// </summary>
        public static int Scadute(string versioni, string[] passi)
        {
            FirebaseRemoteConfig.DefaultInstance.SetDefaultsAsync(new Dictionary<string, object> { ["expiredVersions"] = versioni });
            Scene.Registra();
            SceneManager.LoadScene(Scene.Loader);
            Frames.RunUntil(() => GameObject.Find("Popup") != null || GameObject.Find("AggiornamentoRichiesto") != null, 30f);
            Passi.Esegui(passi);
            Frames.Run(1f);
            var richiesto = ControllerMenu.Instance.menuUpdateRequired.transform.GetChild(0).gameObject.activeSelf;
            Console.WriteLine($"Versione {Application.version} | Aggiornamento richiesto: {(richiesto ? "sì" : "no")} | " +
                $"Pagina aperta: {Application.OpenedUrls.LastOrDefault() ?? "nessuna"} | App chiusa: {(Application.QuitRequested ? "sì" : "no")}");
            return 0;
        }

        /// <summary>
        /// Gli altri giochi dello studio e il gioco in arrivo: con "server" l'host avvia il server dello studio (le
        /// installazioni contate restano nel suo file sotto la cartella temporanea), senza il server non risponde nessuno;
        /// l'app parte, il menu ha il contatore dei download e il bottone del gioco in arrivo; i passi, poi quello che mostra.
        /// </summary>
        public static int MoreGames(string[] args)
        {
            var avviaServer = args.Length > 0 && args[0] == "server";
            using var server = avviaServer ? Studio.Avvia(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "studio-installazioni.txt")) : null;
            Avvia();
            var nuovo = Studio.CostruisciNelMenu();
            Passi.Esegui(args[(avviaServer ? 1 : 0)..]);
            Frames.Run(2f);
            Console.WriteLine(Studio.MoreGames());
            Console.WriteLine(Studio.NuovoGioco(nuovo));
            return 0;
        }

        /// <summary>
        /// I titoli dei giochi di un pannello (0: 2 giocatori, 1: 1 giocatore) nell'ordine dei bottoni
        /// </summary>
        public static string[] GiochiDelPannello(int pannello)
        {
            var contenitore = pannello == 0 ? Controller.Instance.gameButtonsContainer : Controller.Instance.singleGameButtonsContainer;
            return contenitore.GetComponentsInChildren<BottoneGioco>().Select(b => b.gioco.parole.titolo).ToArray();
        }

        /// <summary>
        /// Dal menu: preme il bottone del gioco, poi "2 giocatori" (difficolta nulla) o "CPU", la difficoltà e "Gioca";
        /// aspetta che il gioco sia pronto.
        /// </summary>
        public static void ScegliGioco(string titolo, Difficolta? difficolta)
        {
            // Unity semina il suo generatore all'avvio; l'host lo semina alla scelta del gioco, così gli stessi passi
            // trovano le stesse scelte a caso (i pezzi del Block Puzzle)
            UnityEngine.Random.InitState(0);
            Passi.Tap(Passi.Trova(titolo));
            Frames.Run(0.5f);
            if (Controller.Instance.giocoSelezionato.numeroGiocatori == 1) Passi.Tap(Passi.Trova("Gioca"));
            else if (difficolta == null) Passi.Tap(Passi.Trova("DueGiocatori"));
            else
            {
                Passi.Tap(Passi.Trova("ControCPU"));
                Frames.Run(0.3f);
                ScegliDifficolta(Passi.Trova("Difficolta").GetComponent<Slider>(), difficolta.Value);
                Passi.Tap(Passi.Trova("Gioca"));
            }
            if (!Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<ControllerLivello>() is { inizializzato: true }, 10f))
                throw new InvalidOperationException("Il gioco " + titolo + " non è partito");
            Frames.Run(1.5f);
        }

        /// <summary>
        /// I valori delle opzioni come li tiene l'OpzioniManager
        /// </summary>
        public static string Opzioni()
        {
            var opzioni = OpzioniManager.Instance;
            return $"Volume: {opzioni.opzioniAudio.volume} | Musica: {opzioni.opzioniAudio.volumeMusica} | Effetti: {opzioni.opzioniAudio.volumeSFX} | Qualità: {opzioni.opzioniGrafiche.renderScale}";
        }

        /// <summary>
        /// I dati delle partite salvati col SaveManager (criptati sotto persistentDataPath), come li rilegge l'app
        /// </summary>
        public static string Salvataggio()
        {
            var dati = CalveNor.TalviDex.Calcio.PartitaSaveData.current;
            return $"Salvataggio: goal {dati.goal} | punti a goal {dati.puntiGoal}";
        }

        /// <summary>
        /// Tocca lo slider della difficoltà nel punto di quella scelta
        /// </summary>
        public static void ScegliDifficolta(Slider slider, Difficolta difficolta)
        {
            var rect = ((RectTransform)slider.transform).rect;
            var centro = EventSystem.ScreenPointOf(slider.gameObject);
            var x = centro.x + ((int)difficolta / slider.maxValue - 0.5f) * rect.width * slider.transform.lossyScale.x;
            EventSystem.current.SimulatePointer(slider.gameObject, "tap", new Vector2(x, centro.y));
            Frames.Step();
        }

        /// <summary>
        /// La valutazione dell'app come la tiene l'utente (salvata: resta da un avvio all'altro) e le pagine aperte dello store
        /// </summary>
        public static string Valutazione()
        {
            var utente = CalveNor.Shared.Models.User.instance;
            return $"Valutazione: partite {utente.numberOfGamesPlayed}, votata {SiNo(utente.ratedApp)}, non piace {SiNo(utente.dontAskMeToRateApp)}"
                + (ControllerMenu.Instance.menuEnjoyApp.gameObject.activeSelf ? " | chiede: ti piace l'app?" : "")
                + string.Concat(Application.OpenedUrls.Select(url => " | aperta " + url));
        }

        /// <summary>
        /// Il server logstash dello studio su questa macchina (stubs/LocalServer, sulla porta dell'impostazione
        /// Tracking.Logstash): l'host gioca come per GIOCO [2p | cpu DIFFICOLTA] [passi...], aspetta la fine della partita
        /// (al più 5 s) e stampa gli eventi ricevuti, una riga ciascuno col corpo JSON.
        /// </summary>
        public static int Logstash(string[] argomenti)
        {
            var indirizzo = new Uri(AppSetting.Local.Tracking.Logstash.value);
            using var server = new LocalServer.Server(indirizzo.Port).Route(indirizzo.AbsolutePath, _ => "ok").Avvia();
            Main(argomenti);
            Frames.RunUntil(() => { lock (server.Ricevute) return server.Ricevute.Any(r => r.Corpo.Contains("\"action\":\"level_finished\"") || r.Corpo.Contains("\"action\":\"level_quit\"")); }, 5f);
            lock (server.Ricevute) foreach (var richiesta in server.Ricevute) Console.WriteLine("Logstash " + richiesta.Percorso + ": " + richiesta.Corpo);
            return 0;
        }

        private static string SiNo(bool valore) => valore ? "sì" : "no";

        /// <summary>
        /// Le notifiche che il telefono ha in programma, con l'ora di consegna
        /// </summary>
        public static string Notifiche()
        {
            var notifiche = Unity.Notifications.Android.AndroidNotificationCenter.Notifications.Values;
            return "Notifiche: " + string.Join(" | ", notifiche.Select(n => $"{n.FireTime:HH:mm} {n.Title}"));
        }

        /// <summary>
        /// La pubblicità come la vede il giocatore: gli interstitial mostrati (nessuno: la rete non ne ha) e la pubblicità
        /// della casa, se è aperta: i secondi del suo conto alla rovescia o, finiti, il bottone che la chiude
        /// </summary>
        public static string Pubblicita()
        {
            var houseAd = ControllerMenu.Instance.menuHouseAd;
            var stato = !houseAd.gameObject.activeSelf ? "chiusa"
                : houseAd.closeButton.activeSelf ? "da chiudere" : "conto alla rovescia " + houseAd.secondsText.text;
            return $"Pubblicità: interstitial mostrati {AdManager.Instance.adMostrati} | house ad {stato}";
        }

        /// <summary>
        /// Gli FPS come li scrive il contatore nella scritta 'Fps', e il frame rate che l'app ha chiesto
        /// </summary>
        public static string Schermo() => $"Schermo: {Passi.Trova("Fps").GetComponent<TMPro.TMP_Text>().text} | frame rate {Application.targetFrameRate}";

        /// <summary>
        /// I punti della partita, le vittorie e il vincitore come li tiene il Controller (a un giocatore: i punti e la fine)
        /// </summary>
        public static string Risultato()
        {
            var controller = Controller.Instance;
            var livello = UnityEngine.Object.FindObjectOfType<ControllerLivello>();
            var vincitore = controller.vittoriaRossa.activeSelf ? "Rosso"
                : controller.vittoriaBlu.activeSelf ? "Blu"
                : controller.vittoriaNone.activeSelf ? "pareggio" : "nessuno";
            if (controller.giocoSelezionato != null && controller.giocoSelezionato.numeroGiocatori == 1)
            {
                var livelloSuccessivo = controller.controllerMenu.menuSingleGameNextLevel;
                var menuLivello = livelloSuccessivo.gameObject.activeSelf ? " | Livello successivo: " + livelloSuccessivo.livello.text : "";
                return $"Punti: {controller.scrittaPuntiSingle.text} | Partita finita: {(livello != null && livello.vinto ? "sì" : "no")}{menuLivello}";
            }
            var punti = livello != null ? $"Punti: Rosso {livello.punteggioRosso} - Blu {livello.punteggioBlu} | " : "";
            return $"{punti}Vittorie: Rosso {controller.redWinsCount} - Blu {controller.blueWinsCount} | Vincitore: {vincitore}";
        }
    }
}
