/*
 * Builds the sliding puzzle prefab in code: a root with a reference image, a barrier object, audio
 * and the SlidingPuzzleGameController, then one board prefab per difficulty from Tabellone.
 * Tabellone lays the tiles out column by column and marks the last one as the blank. It then hands
 * the same tile list to the layout organizer, and points the shuffle component at that organizer.
 */
using System.Collections.Generic;
using CalveNor.TalviDex.Solitaire;
using CalveNor.TalviDex.SlidingPuzzle;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Sliding Puzzle: il controller e i tre prefab del puzzle, uno per difficoltà (3 x 3, 4 x 4, 5 x 5), ognuno con
        /// l'immagine di riferimento ("Image") e il tabellone dei tasselli "SlideImage0".. colonna per colonna dall'alto a
        /// sinistra; l'ultimo, in basso a destra, è lo spazio vuoto ("Blank").
        /// </summary>
        private static GameObject SlidingPuzzle()
        {
            var radice = Frames.CreatePrefab("SlidingPuzzle");
            var riferimento = Oggetto("ImageReference", radice.transform);
            riferimento.transform.localPosition = new Vector3(0, 3.5f, 0);
            var barriera = Oggetto("InvisibleBarrier", radice.transform);
            var immagini = new List<Sprite> { Immagine("Gatto"), Immagine("Paesaggio") };

            radice.AddComponent<GameController>();
            radice.AddComponent<IM_GameManager>();
            var gioco = radice.AddComponent<SlidingPuzzleGameController>();
            gioco.audioSource = radice.AddComponent<AudioSource>();
            gioco.Slide = Suono("slide");
            gioco.InvalidMove = Suono("mossaNonValida");
            gioco.winSFX = Suono("vittoria");
            gioco.ImageReference = riferimento.AddComponent<SpriteRenderer>();
            gioco.moveSpeed = 15;
            gioco.finalImage = Frames.CreatePrefab("ImmagineFinale", typeof(SpriteRenderer));
            gioco.InvisibleBarrier = barriera;
            // Each pass fills the field pair named after the difficulty, for example
            // EasyGameImages and EasyGame for a 3 x 3 board; all three difficulties share the same
            // image list.
            foreach (var (lato, campo) in new[] { (3, "Easy"), (4, "Medium"), (5, "Hard") })
            {
                Imposta(gioco, campo + "GameImages", immagini);
                Imposta(gioco, campo + "Game", Tabellone(campo + "Game", lato, lato));
            }
            return radice;
        }

        private static GameObject Tabellone(string nome, int colonne, int righe)
        {
            const float passo = 1.05f;
            var radice = Frames.CreatePrefab(nome);
            Oggetto("Image", radice.transform).transform.localPosition = new Vector3(0, 3.5f, 0);
            var tabellone = Oggetto("Tabellone", radice.transform);
            var tasselli = new List<GameObject>();
            for (int i = 0; i < colonne * righe; i++)
            {
                var tassello = Oggetto("SlideImage" + i, tabellone.transform);
                // i / righe is the column and i % righe the row, both centred on the board origin.
                // With a 3 x 3 board and passo 1.05, tile 0 lands at (-1.05, 1.05), tile 1 at
                // (-1.05, 0), tile 3 at (0, 1.05) and tile 8 at (1.05, -1.05).
                tassello.transform.localPosition = new Vector3((i / righe - (colonne - 1) / 2f) * passo, ((righe - 1) / 2f - i % righe) * passo, 0);
                tasselli.Add(tassello);
            }
            // The last tile in the list is the bottom-right one, so the empty space starts there.
            tasselli[^1].tag = "Blank";

            // I componenti dopo la gerarchia, come in un prefab
            radice.transform.GetChild(0).gameObject.AddComponent<SpriteRenderer>();
            foreach (var tassello in tasselli)
            {
                tassello.AddComponent<SpriteRenderer>();
                // A one-unit collider on a 1.05 pitch leaves a 0.05 gap between neighbouring
                // tiles.
                tassello.AddComponent<BoxCollider2D>().size = Vector2.one;
                tassello.AddComponent<SlidingPuzzleButton>();
            }
            var organizzatore = tabellone.AddComponent<SlidingPuzzleLayoutOrganizer>();
            Imposta(organizzatore, "gameField", new Vector2(colonne, righe));
            Imposta(organizzatore, "spacing", new Vector2(passo, passo));
            Imposta(organizzatore, "pieces", tasselli);
            tabellone.AddComponent<SlidingPuzzleShuffle>().layoutOrganizer = organizzatore;
            return radice;
        }
    }
}
