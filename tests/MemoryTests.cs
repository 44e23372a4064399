using System.Linq;
using CalveNor.TalviDex.Memory;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Memory: due carte scoperte, una coppia va a chi l'ha scoperta e tiene il turno, un errore le rigira e
    /// passa il turno; a coppie finite vince chi ne ha di più (o è pari); le carte per difficoltà; la CPU ricorda le coppie viste.
    /// Con il generatore seminato dall'host, in Medio le coppie sono 0-10, 1-9, 2-4, 3-7, 5-6, 8-11.
    /// </summary>
    public class MemoryTests : Mondo
    {
        private static MemoryController Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Memory", difficolta);
            return Object.FindObjectOfType<MemoryController>();
        }

        private static void Gioca(params int[] carte)
        {
            // Each pair of cards is two taps 0.5 s apart, then 2.5 s for the pair to be taken or
            // turned back before the next tap.
            for (int i = 0; i < carte.Length; i += 2)
                Passi.Esegui(new[] { "tap", "Carta" + carte[i], "wait", "0.5", "tap", "Carta" + carte[i + 1], "wait", "2.5" });
        }

        private static MemoryCard Carta(int indice) => Passi.Trova("Carta" + indice).GetComponent<MemoryCard>();

        [Fact]
        public void PreseTutteLeCoppieVinceChiNeHaDiPiu()
        {
            var memory = Avvia();

            // Red misses 0-1, so the turn passes. Blue takes 2-4 and then misses 3-5. Red then
            // takes the other five pairs: 5 to 1.
            Gioca(0, 1, 2, 4, 3, 5, 0, 10, 1, 9, 3, 7, 5, 6, 8, 11);

            Assert.Equal((5, 1), (memory.punteggioRosso, memory.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Frames.Run(3f);
            Assert.False(ControllerMenu.Instance.isInGioco);
        }

        [Fact]
        public void UnaCoppiaTieneIlTurnoUnErroreRigiraLeCarteEPassaIlTurno()
        {
            var memory = Avvia();

            Gioca(0, 1);
            Assert.False(Carta(0).IsRevealed() || Carta(1).IsRevealed());
            // Blue keeps the turn between the two pairs; 12 cards minus 4 leaves 8.
            Gioca(2, 4, 3, 7);

            Assert.Equal((0, 2), (memory.punteggioRosso, memory.punteggioBlu));
            Assert.Equal(8, memory.cards.Count);
            // Una carta già presa non si gioca più
            Passi.Esegui("tap Carta2 wait 0.5".Split(' '));
            // The tap on a taken card does not start a new choice.
            Assert.Empty(memory.chosenCards);
        }

        [Fact]
        public void ACoppieFiniteAllaPariLaPartitaEPatta()
        {
            var memory = Avvia();

            // Red takes 0-10, 1-9 and 2-4, then misses 3-5. Blue takes the last three: 3 to 3.
            Gioca(0, 10, 1, 9, 2, 4, 3, 5, 3, 7, 5, 6, 8, 11);

            Assert.Equal((3, 3), (memory.punteggioRosso, memory.punteggioBlu));
            Assert.True(memory.vinto);
            // A draw ends the game but adds to neither player's wins.
            Assert.Equal((0, 0), (Controller.Instance.redWinsCount, Controller.Instance.blueWinsCount));
        }

        [Fact]
        public void InFacileOttoCarteInQuattroCoppieSullaGriglia3x3()
        {
            var memory = Avvia(Difficolta.Facile);

            Assert.Equal(8, memory.cards.Count);
            Assert.All(memory.cards.GroupBy(c => c.ID), coppia => Assert.Equal(2, coppia.Count()));
            // Cards sit on the first eight easy positions in list order; the ninth slot is hidden.
            Assert.Equal(memory.easyPositions.Take(8), memory.cards.Select(c => (Vector2)c.transform.localPosition));
            Assert.False(Passi.Trova("Tavolo").transform.Find("Carta8").gameObject.activeSelf);
        }

        [Fact]
        public void LaCPUPrendeLeCoppieCheHaVisto()
        {
            // In Difficile le coppie 0-13 e 1-14: il Rosso le scopre a metà in due turni, la CPU le prende
            var memory = Avvia(Difficolta.Difficile);

            // Red's two pairs are misses. The 6 s and 8 s waits give the CPU its turn after each
            // one.
            Passi.Esegui("tap Carta0 wait 0.5 tap Carta1 wait 6 tap Carta13 wait 0.5 tap Carta14 wait 8".Split(' '));

            Assert.Equal((0, 2), (memory.punteggioRosso, memory.punteggioBlu));
            Assert.DoesNotContain(Carta(0), memory.cards);
            Assert.DoesNotContain(Carta(14), memory.cards);
        }
    }
}
