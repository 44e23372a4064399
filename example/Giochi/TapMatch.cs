using System;
using System.IO;
using CalveNor.TalviDex.TapMatch;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Levels.View;
using CalveNor.TalviDex.TapMatch.Levels.View.Powers;
using CalveNor.TalviDex.TapMatch.Tutorials;
using UnityEngine.UI;
using UnityEditor.Events;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// TapMatch: il livello ("Livello", col suo "Content": i piani "0", "1".. delle tessere, ognuna chiamata
        /// "x_y" dalla sua cella; "0/0_0" è quella in basso a sinistra del primo piano), le venti tessere (una per icona),
        /// il vassoio di nove posti sotto, il game over coi bottoni "SalvaMi" e "Chiudi". I livelli (l'indice "Levels" e i
        /// file "Levels/1-1"..) sono i file spediti col codice, registrati come le risorse di Unity.
        /// </summary>
        private static GameObject TapMatch()
        {
            RegistraLivelli();
            var radice = Frames.CreatePrefab("TapMatch");
            var livello = Oggetto("Livello", radice.transform);
            livello.transform.localPosition = new Vector3(-2.4f, -1.5f, 0);
            OggettoUI("Content", livello.transform);
            var tessere = Oggetto("Tessere", radice.transform);
            var vassoio = Oggetto("Vassoio", radice.transform);
            vassoio.transform.localPosition = new Vector3(0, -3.6f, 0);
            Oggetto("ItemHolder", vassoio.transform);
            var posti = Oggetto("Slots", vassoio.transform);
            for (int i = 0; i < LevelStack.SIZE; i++)
                Punto(i == 0 ? "Slot" : $"Slot ({i})", posti.transform, (i - (LevelStack.SIZE - 1) / 2f) * 0.55f, 0);
            var canvas = Canvas("Canvas", radice.transform);
            var gameOver = OggettoUI("GameOver", canvas.transform);

            // I componenti dopo la gerarchia, come in un prefab
            var lato = 2 * GameConfig.TILE_SIZE - 0.05f;
            var set = tessere.AddComponent<TileSet>();
            set.standardTileViewPrefabs = new System.Collections.Generic.List<StandardTileView>();
            for (int i = 0; i < Level.ICON_NUMBERS_COUNT; i++)
            {
                var tessera = Frames.CreatePrefab("Tessera" + i, typeof(SpriteRenderer), typeof(BoxCollider2D));
                tessera.GetComponent<SpriteRenderer>().sprite = Immagine("Icona" + i);
                tessera.GetComponent<BoxCollider2D>().size = new Vector2(lato, lato);
                var vista = tessera.AddComponent<StandardTileView>();
                vista.iconNumber = i;
                vista.getTileSound = Suono("tessera");
                vista.solveAnimation = Oggetto("SolveAnimation", tessera.transform);
                set.standardTileViewPrefabs.Add(vista);
            }
            var vistaLivello = livello.AddComponent<LevelViewBase>();
            vistaLivello.tileSetView = tessere.AddComponent<TileSetView>();
            vistaLivello.gridView = vassoio.AddComponent<LevelStackView>();
            var capsula = radice.AddComponent<TapMatchCapsulaLivello>();
            Imposta(capsula, "levelView", vistaLivello);
            var fine = gameOver.AddComponent<TapMatchGameOver>();
            var transizione = gameOver.AddComponent<Transizione>();
            transizione.disattivaAllUscita = true;
            // I riferimenti che l'editor salva nel prefab (Transizione.OnValidate)
            Imposta(transizione, "myGameObject", gameOver);
            Imposta(transizione, "myTransform", gameOver.transform);
            Imposta(fine, "transizione", transizione);
            UnityEventTools.AddPersistentListener(Bottone("SalvaMi", gameOver.transform, null).onClick, fine.SaveMePressed);
            UnityEventTools.AddPersistentListener(Bottone("Chiudi", gameOver.transform, null).onClick, fine.ClosePressed);
            var controller = radice.AddComponent<TapMatchController>();
            controller.punteggioPerVincere = 3;
            Imposta(controller, "levelInfoValueText", Scritta("Livello", canvas.transform));
            Imposta(controller, "gameOver", fine);
            Imposta(controller, "capsulaLivello", capsula);
            gameOver.SetActive(false);
            Poteri(canvas.transform, vistaLivello);
            Tutorial(radice, canvas.transform);
            TutorialSconfitta(canvas.transform.Find("Tutorials"));
            return radice;
        }

        /// <summary>
        /// I bottoni dei poteri sul livello: "PotereIndietro" (Back), "PotereCompleta" (Complete), "PotereRimescola"
        /// (Reshuffle), ognuno col suo conto ("Valore")
        /// </summary>
        private static void Poteri(Transform canvas, LevelViewBase vistaLivello)
        {
            foreach (var (nome, tipo) in new[] { ("PotereIndietro", typeof(BackPowerView)), ("PotereCompleta", typeof(CompletePowerView)), ("PotereRimescola", typeof(ReshufflePowerView)) })
            {
                var bottone = Bottone(nome, canvas, null);
                var vista = bottone.gameObject.AddComponent(tipo);
                Imposta(vista, "levelView", vistaLivello);
                Imposta(vista, "availableValueText", Scritta("Valore", bottone.transform));
                Imposta(vista, "animator", bottone.gameObject.AddComponent<Animator>());
                foreach (var figlio in new[] { "availableChild", "lockedChild", "availableFreeChild", "availableValueChild", "availableAddChild", "availableAddNoVideoChild" })
                    Imposta(vista, figlio, OggettoUI(figlio, bottone.transform).transform);
            }
        }

        /// <summary>
        /// I tutorial sul livello ("Tutorials", nascosti finché uno si apre): la copertura dello schermo, quello del primo
        /// livello, col dito ("TapPrompt") che indica la tessera da prendere, e quelli dei poteri (livelli 5, 9, 12), col
        /// dito che indica il bottone del potere
        /// </summary>
        private static void Tutorial(GameObject radice, Transform canvas)
        {
            var contenitore = Frames.CreatePrefab("TutorialContainer");
            Imposta(radice.AddComponent<TutorialBuilder>(), "tutorialContainer2x2Prefab", contenitore.AddComponent<TutorialContainerView>());
            var tutorials = OggettoUI("Tutorials", canvas);
            Bottone("Copertura", OggettoUI("ClickCoverButtons", OggettoUI("ClickCover", tutorials.transform).transform).transform, null);
            var triple = OggettoUI("SolveTriplesTutorial", tutorials.transform);
            var dito = OggettoUI("TapPrompt", triple.transform, typeof(Image), typeof(Animator), typeof(CalveNor.TalviDex.TapMatch.Shared.View.AnimationController));
            dito.AddComponent<TutorialStepView>();
            triple.AddComponent<SolveTriplesTutorialView>();
            foreach (var (nome, tipo) in new[] { ("BackPowerTutorial", typeof(BackPowerTutorialView)), ("CompletePowerTutorial", typeof(CompletePowerTutorialView)), ("ReshufflePowerTutorial", typeof(ReshufflePowerTutorialView)) })
            {
                var potere = OggettoUI(nome, tutorials.transform);
                OggettoUI("TapPrompt", potere.transform, typeof(Image), typeof(Animator), typeof(CalveNor.TalviDex.TapMatch.Shared.View.AnimationController)).AddComponent<TutorialStepView>();
                potere.AddComponent(tipo);
            }
            tutorials.AddComponent<TutorialsView>();
        }

        /// <summary>
        /// Il tutorial della prima sconfitta ("FirstTimeLoseNotification", sotto "Tutorials"): si apre sul game over del
        /// vassoio pieno e si chiude col suo bottone "ChiudiTutorial" (CloseButtonPressed, privato: l'inspector lo collega per nome)
        /// </summary>
        private static void TutorialSconfitta(Transform tutorials)
        {
            var avviso = OggettoUI("FirstTimeLoseNotification", tutorials).AddComponent<FirstTimeLoseTutorialView>();
            UnityEventTools.AddPersistentListener(Bottone("ChiudiTutorial", avviso.transform, null).onClick, (UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), avviso, "CloseButtonPressed"));
        }

        /// <summary>I file dei livelli spediti col codice, come risorse di Unity: l'indice "Levels" e "Levels/1-1"..</summary>
        public static void RegistraLivelli()
        {
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Levels"), "*.json"))
            {
                var nome = Path.GetFileNameWithoutExtension(file);
                Resources.Register(nome == LevelConfigs.LEVELS_JSON_FILENAME ? nome : "Levels/" + nome, new TextAsset(File.ReadAllText(file)));
            }
        }
    }
}
