/*
 * Builds the Block Puzzle prefab and its parts on a new root object: the camera, grid, tray,
 * frame, score canvas and end-of-game screen. It also makes the slot, piece and piece-tile
 * prefabs, the list of piece shapes, and a particle pool prefab registered under a path.
 * BlockPuzzle builds the hierarchy first and then fills the controller's fields from it. It calls
 * Casella, Pezzo, Tessera and Pezzi once each for those fields, and it calls Stringa for the two
 * translated messages. Fields that the code reaches only by a string name are set through Imposta.
 */
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.BlockPuzzle;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Block Puzzle: la griglia (8 x 8 a difficoltà media, caselle "Slot{x}_{y}" da sinistra e dal basso), i tre pezzi
        /// del vassoio ("Piece0".."Piece2", trascinati dal loro perno), la scritta della serie e la schermata di fine partita.
        /// </summary>
        private static GameObject BlockPuzzle()
        {
            var radice = Frames.CreatePrefab("BlockPuzzle");
            var sfondo = Oggetto("Sfondo", radice.transform);
            var telecamera = Oggetto("Telecamera", radice.transform).AddComponent<Camera>();
            // The camera component is disabled, so it does not render on its own; the controller
            // only keeps a reference to it in myCamera.
            telecamera.enabled = false;
            var griglia = Oggetto("Griglia", radice.transform);
            // Il vassoio dei pezzi parte dal bordo sinistro dello schermo (la telecamera vede 5,625 unità in larghezza)
            var vassoio = Oggetto("Vassoio", radice.transform);
            // Half of the 5.625 visible width is 2.8125, so the tray's origin sits on the left
            // edge when the root is at the centre of the view.
            vassoio.transform.localPosition = new Vector3(-2.8125f, 0, 0);
            var fine = Oggetto("FinePartita", radice.transform);
            var soluzione = Oggetto("Soluzione", radice.transform);
            var canvas = Canvas("CanvasPunteggio", radice.transform);
            var serie = OggettoUI("Serie", canvas.transform);

            var controller = radice.AddComponent<BlockPuzzleController>();
            radice.AddComponent<BackgroundAttivo>().background_ = sfondo;
            canvas.gameObject.AddComponent<CanvasGroup>();
            controller.myCamera = telecamera;
            controller.gridParent = griglia.transform;
            // The y component, 8, is the medium size that gives the 8x8 grid of the summary; the
            // other two components hold 6 and 10.
            controller.difficulty = new Vector3(6, 8, 10);
            controller.maxScale = 4;
            controller.margin = 0.02f;
            controller.color1 = new Color(0.2f, 0.2f, 0.3f);
            controller.color2 = new Color(0.25f, 0.25f, 0.35f);
            controller.spawnDuration = 0.2f;
            controller.spawnCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            controller.delayBeforeAnimation = 0.4f;
            controller.delayBetweenPops = 0.02f;
            // The slot prefab is a SpriteRenderer with a Slot and a "Bordo" child as its border.
            controller.tile = Casella();
            // These fields are named by strings, so the compiler does not check them: renaming the
            // field in BlockPuzzleController breaks this call without any compile error.
            Imposta(controller, "piecePrefab", Pezzo());
            Imposta(controller, "pieceTilePrefab", Tessera());
            Imposta(controller, "pieces", Pezzi());
            foreach (var (campo, nome) in new[] { ("left", "Sinistra"), ("middle", "Centro"), ("right", "Destra") })
                Imposta(controller, campo, Oggetto(nome, vassoio.transform).transform);
            Imposta(controller, "frameTop", Oggetto("CorniceSopra", radice.transform).transform);
            Imposta(controller, "frameBottom", Oggetto("CorniceSotto", radice.transform).transform);
            controller.frame = Oggetto("Cornice", radice.transform);
            controller.gameOver = fine;
            controller.solveParticle = soluzione;
            // Both objects are hidden only after they have been handed to the controller, so the
            // game starts with neither the end screen nor the solve effect showing.
            fine.SetActive(false);
            soluzione.SetActive(false);

            // Il punteggio e la serie
            controller.scoreCanvas = canvas;
            controller.scoreRectTransform = (RectTransform)OggettoUI("Punteggio", canvas.transform).transform;
            controller.scoreRectTransform.sizeDelta = new Vector2(400, 200);
            controller.textRectTransform = (RectTransform)OggettoUI("Testo", canvas.transform).transform;
            controller.scoreMessage = Scritta("Messaggio", canvas.transform);
            controller.streakObject = serie;
            controller.streakText = Scritta("TestoSerie", serie.transform);
            // The colours and the sizes are parallel arrays of three entries each: yellow goes
            // with 1, orange with 1.2 and red with 1.5.
            controller.streakColors = new[] { Color.yellow, new Color(1, 0.5f, 0), Color.red };
            controller.streakSizes = new[] { 1f, 1.2f, 1.5f };
            controller.streakScaleDuration = controller.streakStayDuration = controller.streakFadeDuration = 0.2f;
            controller.streakScaleCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            controller.comboColor = Color.cyan;
            controller.streakString = Stringa("Serie ");
            controller.comboString = Stringa("Combo!");

            // La fine della partita
            controller.durationBeforeFadeOut = controller.fadeOutDuration = controller.uiFadeOutDuration = 0.3f;
            // The curve goes from 1 at time 0 to 0 at time 1, a fade to nothing. The chained
            // assignment just above sets all three fade durations to 0.3 seconds.
            controller.fadeOutCurve = AnimationCurve.EaseInOut(0, 1, 1, 0);
            controller.scoreText = Scritta("PunteggioFinale", fine.transform);
            controller.newScoreObject = Oggetto("NuovoRecord", fine.transform);
            controller.noNewScoreObject = Oggetto("NessunRecord", fine.transform);
            controller.newScoreText = Scritta("Record", fine.transform);
            controller.badge = OggettoUI("Badge", fine.transform, typeof(Image)).GetComponent<Image>();
            controller.scoreBadge = Scritta("PunteggioBadge", fine.transform);
            controller.scoreDaily = Scritta("Giorno", fine.transform);
            controller.scoreWeekly = Scritta("Settimana", fine.transform);
            controller.scoreMonthly = Scritta("Mese", fine.transform);
            controller.scoreAllTime = Scritta("Sempre", fine.transform);
            // One shared empty array is given to all three difficulty element lists.
            controller.easyElement = controller.mediumElement = controller.hardElement = new GameObject[0];

            // Le particelle di un blocco che scoppia (in Resources)
            var particelle = Frames.CreatePrefab("CWParticlePool", typeof(ParticleSystem), typeof(ParticlePool));
            // The pool prefab is registered under this path string, so any lookup of the particles
            // has to use exactly this path.
            Resources.Register("Fogliea/CWParticlePool", particelle);
            return radice;
        }

        private static GameObject Casella()
        {
            // The slot prefab is created with a SpriteRenderer already on it, and the Slot is
            // added on top.
            var casella = Frames.CreatePrefab("Casella", typeof(SpriteRenderer));
            var slot = casella.AddComponent<Slot>();
            slot.border = Oggetto("Bordo", casella.transform);
            return casella;
        }

        private static GameObject Pezzo()
        {
            // The piece prefab has a 2D box collider and a Touchable for dragging, plus an
            // "Animazione" child that carries the Animator.
            var pezzo = Frames.CreatePrefab("Piece", typeof(BoxCollider2D), typeof(Touchable));
            Oggetto("Animazione", pezzo.transform, typeof(Animator));
            var piece = pezzo.AddComponent<Piece>();
            piece.touchRadius = 0.4f;
            return pezzo;
        }

        private static GameObject Tessera()
        {
            var tessera = Frames.CreatePrefab("Tessera");
            var pieceTile = tessera.AddComponent<PieceTile>();
            // The colour must be set before the next line, because originalColor is read back from
            // the renderer and so becomes (0.9, 0.6, 0.1).
            pieceTile.spriteRenderer = tessera.AddComponent<SpriteRenderer>();
            pieceTile.spriteRenderer.color = new Color(0.9f, 0.6f, 0.1f);
            Imposta(pieceTile, "originalColor", pieceTile.spriteRenderer.color);
            Imposta(pieceTile, "unavailableColor", Color.gray);
            return tessera;
        }

        /// <summary>
        /// I pezzi, dai facili ai difficili: le caselle come spostamenti dal perno (0, 0)
        /// </summary>
        private static List<PieceInfo> Pezzi()
        {
            // The local Pezzo hides the method Pezzo() inside Pezzi, so every call in the list
            // below builds a PieceInfo and not a piece prefab. For example, (-1, 0), (0, 0), (1,
            // 0) gives three cells in a row centred on the pivot.
            PieceInfo Pezzo(Difficolta difficolta, params (int x, int y)[] caselle) =>
                new PieceInfo { difficulty = difficolta, cells = caselle.Select(c => new Vector2Int(c.x, c.y)).ToList() };
            // The list holds four pieces for each difficulty, in order. The first hard piece is
            // the full 3x3 square of nine cells around the pivot.
            return new List<PieceInfo>
            {
                Pezzo(Difficolta.Facile, (0, 0)),
                Pezzo(Difficolta.Facile, (0, 0), (1, 0)),
                Pezzo(Difficolta.Facile, (-1, 0), (0, 0), (1, 0)),
                Pezzo(Difficolta.Facile, (0, 0), (1, 0), (0, 1), (1, 1)),
                Pezzo(Difficolta.Medio, (0, 0), (1, 0), (0, 1)),
                Pezzo(Difficolta.Medio, (-1, 0), (0, 0), (1, 0), (2, 0)),
                Pezzo(Difficolta.Medio, (-1, 0), (0, 0), (1, 0), (0, 1)),
                Pezzo(Difficolta.Medio, (0, -1), (0, 0), (0, 1), (1, -1)),
                Pezzo(Difficolta.Difficile, (-1, -1), (0, -1), (1, -1), (-1, 0), (0, 0), (1, 0), (-1, 1), (0, 1), (1, 1)),
                Pezzo(Difficolta.Difficile, (-2, 0), (-1, 0), (0, 0), (1, 0), (2, 0)),
                Pezzo(Difficolta.Difficile, (-1, 0), (0, 0), (0, 1), (1, 1)),
                Pezzo(Difficolta.Difficile, (-1, -1), (0, -1), (1, -1), (-1, 0), (-1, 1)),
            };
        }

        private static StringaTradotta Stringa(string testo)
        {
            // The string has a single translation entry carrying the given text.
            var stringa = ScriptableObject.CreateInstance<StringaTradotta>();
            stringa.listaTraduzioni = new[] { new Traduzione { testo = testo } };
            return stringa;
        }
    }
}
