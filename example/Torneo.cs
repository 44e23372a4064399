using System;
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.Torneo;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Un torneo dal menu: dotnet run --project example -- Torneo [2p | cpu DIFFICOLTA] GIOCO passi... [GIOCO passi...]
    /// I giochi del torneo sono quelli nominati, tanti quanti sono (gli altri a 2 giocatori sono esclusi, come
    /// nell'inspector del torneo). L'host preme "Torneo", sceglie 2 giocatori o la CPU e la difficoltà; a ogni gioco che
    /// il torneo estrae esegue i passi scritti dopo il suo nome e, nell'intervallo, preme "Continua".
    /// </summary>
    public static class Torneo
    {
        public static string Gioca(string[] args)
        {
            int passo = 0;
            Difficolta? difficolta = null;
            if (args.Length > 0 && args[0] == "2p") passo = 1;
            else if (args.Length > 1 && args[0] == "cpu")
            {
                difficolta = Enum.Parse<Difficolta>(args[1], true);
                passo = 2;
            }
            var titoli = Programma.GiochiDelPannello(0);
            var passi = new Dictionary<string, List<string>>();
            string gioco = null;
            foreach (var parola in args[passo..])
            {
                if (titoli.Contains(parola)) passi[gioco = parola] = new List<string>();
                else passi[gioco ?? throw new ArgumentException("Prima dei passi va il nome di un gioco: " + parola)].Add(parola);
            }

            var torneo = Inizia(passi.Keys.ToArray(), difficolta);
            var giocati = new List<string>();
            while (torneo.isPlayingTournament)
            {
                if (!Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<ControllerLivello>() is { inizializzato: true, vinto: false }, 10f)) break;
                Frames.Run(1.5f);
                giocati.Add(Controller.Instance.giocoSelezionato.parole.titolo);
                Passi.Esegui(passi.TryGetValue(giocati[^1], out var suoi) ? suoi.ToArray() : new string[0]);
                var intervallo = UnityEngine.Object.FindObjectOfType<TournamentInterval>(true);
                // i passi non hanno finito il gioco: il torneo resta lì
                if (!Frames.RunUntil(() => intervallo.gameObject.activeInHierarchy || !torneo.isPlayingTournament, 10f)) break;
                if (intervallo.gameObject.activeInHierarchy) Passi.Tap(Passi.Trova("Continua"));
            }
            Frames.Run(5f);
            return Classifica(giocati);
        }

        /// <summary>
        /// Prepara il torneo coi giochi nominati (gli altri esclusi, come nell'inspector), lo apre dal menu e sceglie
        /// 2 giocatori o la CPU e la difficoltà
        /// </summary>
        public static Tournament Inizia(string[] giochi, Difficolta? difficolta)
        {
            UnityEngine.Random.InitState(0);
            var torneo = UnityEngine.Object.FindObjectOfType<Tournament>(true);
            if (giochi.Length > 0)
            {
                torneo.numberOfGames = giochi.Length;
                Costruttore.Imposta(torneo, "excludedGames", Giochi.Tutti.Where(g => g.numeroGiocatori == 2 && !giochi.Contains(g.parole.titolo)).ToArray());
            }
            Passi.Tap(Passi.Trova("Torneo"));
            Frames.Step();
            if (difficolta == null) Passi.Tap(Passi.Trova("TorneoDueGiocatori"));
            else
            {
                Passi.Tap(Passi.Trova("TorneoControCPU"));
                Programma.ScegliDifficolta(Passi.Trova("TorneoDifficolta").GetComponent<Slider>(), difficolta.Value);
                Passi.Tap(Passi.Trova("TorneoGioca"));
            }
            return torneo;
        }

        /// <summary>
        /// I giochi giocati e la classifica del torneo: come la mostra il suo risultato, a torneo in corso o abbandonato
        /// </summary>
        public static string Classifica(List<string> giocati)
        {
            var torneo = UnityEngine.Object.FindObjectOfType<Tournament>(true);
            var risultato = TournamentResult.instance;
            string Punti(IEnumerable<CalveNor.TalviDex.Torneo.Giocatore> punti) =>
                $"Rosso {punti.First(g => g.nome == "RED").Score} - Blu {punti.First(g => g.nome == "BLUE").Score}";
            var stato = risultato != null && risultato.gameObject.activeInHierarchy
                ? $"Classifica: {Punti(risultato.score)} | {risultato.tournamentResult.text}"
                : torneo.isPlayingTournament ? $"In corso: {Punti(torneo.GetScore().Values)}"
                : $"Torneo abbandonato | Nel menu: {(ControllerMenu.Instance.isInGioco ? "no" : "sì")}";
            return $"Torneo: {string.Join(", ", giocati)} | {stato}";
        }
    }
}
