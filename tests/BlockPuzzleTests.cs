/*
 * Drives the Block Puzzle through the host: each test starts the program, picks the game and feeds
 * Passi scripted drags and waits, then checks the grid, the pieces and the score texts. Slots are
 * named SlotX_Y after their place in the GetSlots grid, as the covered-cell check below confirms,
 * and the pieces are named Piece0 to Piece2. The last test works on a HighscoreDataBlock alone,
 * with no scene.
 */
using System.Linq;
using CalveNor.TalviDex.BlockPuzzle;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Il Block Puzzle: una partita dal menu fino a quando nessun pezzo entra più; le righe piene che si liberano, il pezzo
    /// che si posa dove lo mostra l'evidenziazione, quello che non entra e torna al vassoio, la fine solo a griglia chiusa
    /// e il punteggio di serie e combo
    /// </summary>
    public class BlockPuzzleTests : Mondo
    {
        // I passi del README: con l'host che semina il caso alla scelta del gioco, i pezzi sono sempre gli stessi
        private const string Partita = "drag Piece0 Slot2_2 drag Piece1 Slot4_4 drag Piece2 Slot1_1 wait 1 drag Piece0 Slot5_5 drag Piece1 " +
            "Slot1_4 drag Piece2 Slot3_6 wait 1 drag Piece0 Slot3_1 wait 1 drag Piece1 Slot3_3 drag Piece2 " +
            "Slot3_6 wait 1 drag Piece0 Slot5_0 drag Piece1 Slot1_7 drag Piece2 Slot7_7 wait 1 drag Piece0 " +
            "Slot7_2 drag Piece2 Slot1_2 wait 3";

        /// <summary>
        /// No difficulty is passed here; the test that needs Facile sets it on the Controller
        /// itself before choosing the game.
        /// </summary>
        private static BlockPuzzleController Avvia()
        {
            Programma.Avvia();
            Programma.ScegliGioco("BlockPuzzle", null);
            return Object.FindObjectOfType<BlockPuzzleController>();
        }

        /// <summary>
        /// GetSlots is indexed [x, y], matching the two numbers in a slot's name.
        /// </summary>
        private static Slot Casella(BlockPuzzleController gioco, int x, int y) => gioco.GetSlots()[x, y];

        [Fact]
        public void UnaPartitaFinisceQuandoNessunPezzoEntraPiu()
        {
            var gioco = Avvia();

            // Splitting on single spaces turns the script into tokens such as "drag", "Piece0",
            // "Slot2_2" followed by "wait", "1".
            Passi.Esegui(Partita.Split(' '));

            Assert.True(gioco.vinto);
            Assert.True(gioco.gameOver.activeSelf);
            Assert.True(gioco.newScoreObject.activeSelf);
            // The score must match in both the game's own text and the host's single-player
            // counter.
            Assert.Equal("36", gioco.scoreText.text);
            Assert.Equal("36", Controller.Instance.scrittaPuntiSingle.text);
            Assert.All(gioco.alivePieces, pezzo => Assert.False(pezzo.isAvailable));
        }

        [Fact]
        public void AFacileITrePezziNasconoAffiancati()
        {
            Programma.Avvia();
            Controller.Instance.impostazioneDifficolta = Difficolta.Facile;
            Programma.ScegliGioco("BlockPuzzle", null);
            var gioco = Object.FindObjectOfType<BlockPuzzleController>();

            // Three distinct x coordinates mean no two starting pieces share the same horizontal
            // spot.
            Assert.Equal(3, gioco.alivePieces.Select(pezzo => pezzo.transform.position.x).Distinct().Count());
        }

        [Fact]
        public void LaRigaPienaSiLiberaEValeUnPuntoACasella()
        {
            var gioco = Avvia();
            // Seven of the eight cells in row 0 are filled, leaving column 2 empty. Piece0 dropped
            // on Slot2_2 covers (2,0) to (2,3), so row 0 becomes full, clears and scores 8, one
            // per cell, while the piece's other three cells stay.
            for (int x = 0; x < 8; x++)
                if (x != 2) Casella(gioco, x, 0).setIsTaken(true);

            Passi.Esegui("drag Piece0 Slot2_2 wait 1.5".Split(' '));

            Assert.All(Enumerable.Range(0, 8), x => Assert.False(Casella(gioco, x, 0).isTaken()));
            Assert.All(Enumerable.Range(1, 3), y => Assert.True(Casella(gioco, 2, y).isTaken()));
            Assert.Equal("8", Controller.Instance.scrittaPuntiSingle.text);
        }

        [Fact]
        public void IlPezzoSiPosaSulleCaselleCheAccendeEQuelloCheNonEntraTornaAlVassoio()
        {
            var gioco = Avvia();
            var pezzo = gioco.alivePieces.First(p => p.name == "Piece2");

            Passi.Premi(pezzo.gameObject);
            Input.SetTouch(0, EventSystem.ScreenPointOf(Passi.Trova("Slot4_4")), TouchPhase.Moved);
            Frames.Step();
            // Taken while the touch is held over Slot4_4 and before release: the highlighted slots
            // are those tinted with the piece's colour.
            var accese = gioco.GetSlots().Cast<Slot>().Where(s => s.GetComponent<SpriteRenderer>().color == pezzo.pieceColor).ToList();
            Passi.Rilascia();

            // Each piece position is an offset from the slot it was dropped on, so the covered
            // cells are (4,4) plus each offset.
            var coperte = pezzo.positions.Select(p => Casella(gioco, 4 + p.x, 4 + p.y)).ToList();
            Assert.Equal(coperte.OrderBy(s => s.name), accese.OrderBy(s => s.name));
            Assert.All(coperte, s => Assert.True(s.isTaken()));

            var altro = gioco.alivePieces.First(p => p.name == "Piece1");
            var vassoio = altro.transform.position;
            // Piece1 dropped on the same anchor overlaps Piece2, so it returns to its tray
            // position and only Piece2 leaves alivePieces.
            Passi.Esegui("drag Piece1 Slot4_4".Split(' '));
            Assert.Equal(vassoio, altro.transform.position);
            Assert.Equal(2, gioco.alivePieces.Count);
        }

        [Fact]
        public void LaPartitaFinisceSoloAGrigliaChiusa()
        {
            var gioco = Avvia();

            // On an empty grid the check does not end the game; with every slot taken it does, and
            // the no-new-score panel shows.
            gioco.TryGameOver();
            Frames.Run(3f);
            Assert.False(gioco.vinto);

            foreach (var casella in gioco.GetSlots()) casella.setIsTaken(true);
            gioco.TryGameOver();
            Frames.Run(3f);
            Assert.True(gioco.vinto);
            Assert.True(gioco.noNewScoreObject.activeSelf);
        }

        [Fact]
        public void LaSerieCresceEDaPuntiDoppiInCombo()
        {
            var punteggio = new HighscoreDataBlock();

            // Scores of 8, then 2 and 2, give a total of 12; the two calls with true in third
            // place bring the streak to 2.
            punteggio.AddScoreLine(8, true, false, false);
            punteggio.AddScoreLine(0, false, true, true);
            punteggio.AddScoreLine(0, false, true, false);

            Assert.Equal(8 + 2 + 2, punteggio.total);
            Assert.Equal(2, punteggio.streak);
        }
    }
}
