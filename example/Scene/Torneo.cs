/*
 * Builds the whole tournament UI in code. It makes a separate canvas holding the Tournament
 * component and four screens (start, difficulty, interval, result), and a prefab for the abort
 * screen. Most private fields are set by name through Imposta, so each string must match a field
 * of the target component. Red and blue parts are made in loops whose names are the colour plus a
 * suffix. The menu button activates the canvas; everything else starts hidden.
 */
using System.Linq;
using CalveNor.TalviDex.Torneo;
using TMPro;
using UnityEngine;
using UnityEditor.Events;
using UnityEngine.UI;
using static Host.Costruttore;

namespace Host
{
    public static partial class Scene
    {
        /// <summary>
        /// Il torneo, come la sua scena: il bottone "Torneo" del menu lo apre; la scelta 2 giocatori / CPU
        /// ("TorneoDueGiocatori", "TorneoControCPU", "TorneoChiudi"), la difficoltà ("TorneoDifficolta", "TorneoGioca"),
        /// l'intervallo con la classifica ("Continua"), il risultato ("NuovoTorneo", "TorneoMenu") e il prefab dello
        /// schermo d'abbandono ("Abbandona", "Riprendi"). Un oggetto a sé (resta fra le scene), inattivo finché non si apre.
        /// </summary>
        private static void CostruisciTorneo(Transform menu)
        {
            // The root is inactive before Tournament is added, so the Tournament component does
            // not wake until the menu button turns the root on.
            var radice = Canvas("Torneo");
            radice.gameObject.SetActive(false);
            var torneo = radice.gameObject.AddComponent<Tournament>();
            var bottoneTorneo = Bottone("Torneo", menu, () => radice.gameObject.SetActive(true));
            // The button does two things: one listener activates the root, the other shows the
            // start screen.
            bottoneTorneo.onClick.AddListener(() => torneo.EnableStartScreen(true));

            // La difficoltà del torneo contro la CPU
            var difficolta = OggettoUI("DifficoltaTorneo", radice.transform).AddComponent<TournamentDifficulty>();
            difficolta.slider = OggettoUI("TorneoDifficolta", difficolta.transform, typeof(Slider)).GetComponent<Slider>();
            ((RectTransform)difficolta.slider.transform).sizeDelta = new Vector2(600, 80);
            // With wholeNumbers and the default minimum of 0, the slider has three positions: 0, 1
            // and 2.
            difficolta.slider.maxValue = 2;
            difficolta.slider.wholeNumbers = true;
            difficolta.difficoltaButton = Scritta("DifficoltaScelta", difficolta.transform);
            // "TorneoGioca" applies the chosen difficulty, which is the step that starts the game
            // against the CPU.
            Bottone("TorneoGioca", difficolta.transform, difficolta.SetTournamentDifficulty);
            Bottone("TorneoIndietro", difficolta.transform, difficolta.Back);

            // L'inizio: 2 giocatori (parte subito) o CPU (prima la difficoltà)
            var inizio = OggettoUI("InizioTorneo", radice.transform);
            var dueGiocatori = Bottone("TorneoDueGiocatori", inizio.transform, torneo.SetPlayerVsPlayer);
            // Two players calls SetPlayerVsPlayer and then SetTournamentDifficulty right away, so
            // it skips the difficulty screen. The CPU button only sets the mode and leaves the
            // difficulty screen to the player.
            dueGiocatori.onClick.AddListener(difficolta.SetTournamentDifficulty);
            Bottone("TorneoControCPU", inizio.transform, torneo.SetPlayerVsCPU);
            Bottone("TorneoChiudi", inizio.transform, () => torneo.EnableStartScreen(false));

            // L'intervallo fra un gioco e l'altro: barre, punti, i due giocatori con la corona, il prossimo gioco
            var intervallo = OggettoUI("IntervalloTorneo", radice.transform).AddComponent<TournamentInterval>();
            // The interval gets the same five bars per colour, particle systems and score texts as
            // the result screen.
            ImpostaBarre(intervallo, intervallo.transform);
            foreach (var colore in new[] { "red", "blue" })
            {
                var corpo = OggettoUI(colore + "Body", intervallo.transform);
                // Field names are built from the colour, so this sets redBody, redCrown, blueBody
                // and blueCrown. Each crown is a child of its body.
                Imposta(intervallo, colore + "Body", corpo.transform);
                Imposta(intervallo, colore + "Crown", OggettoUI(colore + "Crown", corpo.transform).transform);
            }
            Imposta(intervallo, "nextGameImage", OggettoUI("ProssimoGiocoImmagine", intervallo.transform, typeof(Image)).GetComponent<Image>());
            Imposta(intervallo, "nextGameTitle", Scritta("ProssimoGioco", intervallo.transform));
            Imposta(intervallo, "nextGameDescription", Scritta("ProssimoGiocoDescrizione", intervallo.transform));
            // Body scale goes from 0 to 20 over a normalised time of 0 to 1. The "draw" curve only
            // reaches 10.
            Imposta(intervallo, "bodyScaleCurve", AnimationCurve.EaseInOut(0, 0, 1, 20));
            Imposta(intervallo, "bodyScaleDrawCurve", AnimationCurve.EaseInOut(0, 0, 1, 10));
            Imposta(intervallo, "crownAppearCurve", AnimationCurve.EaseInOut(0, 0, 1, 1));
            // The crown's disappear curve runs from 1 to 0, the reverse of its appear curve.
            Imposta(intervallo, "crownDisappearCurve", AnimationCurve.EaseInOut(0, 1, 1, 0));
            Imposta(intervallo, "bodyScaleTime", 0.3f);
            Imposta(intervallo, "crownScaleTime", 0.3f);
            Imposta(intervallo, "scoreFillTime", 0.5f);
            Imposta(intervallo, "fillProgressSound", Suono("riempimento"));
            Imposta(intervallo, "crownAppearSound", Suono("corona"));
            Bottone("Continua", intervallo.transform, intervallo.Back);

            // Il risultato del torneo: barre, vincitore al centro, corona, trofei, coriandoli
            var risultato = OggettoUI("RisultatoTorneo", radice.transform).AddComponent<TournamentResult>();
            ImpostaBarre(risultato, risultato.transform);
            risultato.tournamentTitle = Scritta("TitoloTorneo", risultato.transform);
            risultato.tournamentResult = Scritta("RisultatoDelTorneo", risultato.transform);
            var centro = OggettoUI("PosizioneVincitore", risultato.transform);
            foreach (var colore in new[] { "red", "blue" })
            {
                var padre = OggettoUI(colore + "Parent", risultato.transform);
                Imposta(risultato, colore + "Parent", padre.transform);
                Imposta(risultato, colore + "Body", OggettoUI(colore + "Body", padre.transform).transform);
                Imposta(risultato, colore + "FinalBody", OggettoUI(colore + "FinalBody", risultato.transform).transform);
                // Per colour: a parent holding the body, a separate final body, and a particle
                // system for the win effect. That gives fields such as redParent, redBody,
                // redFinalBody and redWinParticle.
                Imposta(risultato, colore + "WinParticle", Oggetto(colore + "WinParticle", risultato.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
            }
            Imposta(risultato, "trophyRed", OggettoUI("TrofeoRosso", risultato.transform).transform);
            Imposta(risultato, "trophyBlue", OggettoUI("TrofeoBlu", risultato.transform).transform);
            Imposta(risultato, "finalBodyPosition", centro.transform);
            // The crown is a child of the winner's centre position, which also serves as
            // finalBodyPosition.
            Imposta(risultato, "crown", OggettoUI("Corona", centro.transform).transform);
            Imposta(risultato, "confettiParticle", Oggetto("Coriandoli", risultato.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
            // All five of these durations are 0.5 seconds.
            foreach (var durata in new[] { "scoreFillDuration", "bodyScaleDuration", "crownFallDuration", "crownRotationDuration", "trophyScaleDuration" })
                Imposta(risultato, durata, 0.5f);
            Imposta(risultato, "trophyDelay", 0.3f);
            Imposta(risultato, "playerScaleCurve", AnimationCurve.EaseInOut(0, 0, 1, 1));
            // The crown falls from 300 to 0. Its rotation rises to 15 at the halfway point and
            // returns to 0.
            Imposta(risultato, "crownFallCurve", AnimationCurve.EaseInOut(0, 300, 1, 0));
            Imposta(risultato, "crownRotationCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 15), new Keyframe(1, 0)));
            Imposta(risultato, "trophyScaleCurve", AnimationCurve.EaseInOut(0, 0, 1, 1));
            foreach (var suono in new[] { "fillProgressSound", "confettiSound", "winnerParticleSound", "crownAppearSound" })
                Imposta(risultato, suono, Suono(suono));
            Bottone("NuovoTorneo", risultato.transform, risultato.StartNewTournament);
            Bottone("TorneoMenu", risultato.transform, risultato.ReturnToMainMenu);

            // Lo schermo d'abbandono, istanziato sopra la partita quando si esce da un gioco del torneo
            var abbandono = Frames.CreatePrefab("AbbandonoTorneo");
            var abort = abbandono.AddComponent<TournamentAbort>();
            // Each side gets an array holding a single bar.
            Imposta(abort, "redBars", new[] { OggettoUI("LatoRosso", abbandono.transform) });
            Imposta(abort, "blueBars", new[] { OggettoUI("LatoBlu", abbandono.transform) });
            // The canvas field points to the prefab's own root object.
            Imposta(abort, "canvas", abbandono);
            UnityEventTools.AddPersistentListener(Bottone("Abbandona", abbandono.transform, null).onClick, abort.Abort);
            UnityEventTools.AddPersistentListener(Bottone("Riprendi", abbandono.transform, null).onClick, abort.Resume);

            Imposta(torneo, "startScreen", inizio);
            Imposta(torneo, "difficultyScreen", difficolta.gameObject);
            Imposta(torneo, "interScreen", intervallo);
            Imposta(torneo, "resultScreen", risultato);
            Imposta(torneo, "abortScreenPrefab", abbandono);
            // Passing an empty array leaves the inspector-style exclusion list empty.
            Imposta(torneo, "excludedGames", new Gioco[0]);
            // All four screens start hidden, so activating the root alone shows none of them.
            foreach (var schermo in new[] { inizio, difficolta.gameObject, intervallo.gameObject, risultato.gameObject })
                schermo.SetActive(false);
        }

        /// <summary>
        /// Le cinque barre e le loro particelle per colore, e le scritte dei punti, di un intervallo o del risultato
        /// </summary>
        private static void ImpostaBarre(Component schermo, Transform padre)
        {
            foreach (var colore in new[] { "red", "blue" })
            {
                // Five Image bars per colour, named like "redBar0" to "redBar4".
                var barre = Enumerable.Range(0, 5).Select(i => OggettoUI(colore + "Bar" + i, padre, typeof(Image)).GetComponent<Image>()).ToArray();
                // The bars start empty.
                foreach (var barra in barre) barra.fillAmount = 0;
                Imposta(schermo, colore + "Bars", barre);
                // Each bar gets its own particle system as a child, at the same index as the bar.
                Imposta(schermo, colore + "BarParticles", barre.Select(b => Oggetto("Particelle", b.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>()).ToArray());
                // The score texts (redScoreText, blueScoreText) start at "0".
                Imposta(schermo, colore + "ScoreText", Scritta(colore + "Score", padre, "0"));
            }
        }
    }
}
