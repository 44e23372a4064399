/*
 * Each test starts the app, chooses Archery, and reads the scores from
 * SistemaBase.singletonSistemaArchery. Shots are played through Tira, which holds a bow and then
 * waits for the arrow to land. Tests of scoring rules call Colpito on the targets directly, so no
 * arrow needs to fly. Passing a difficulty makes blue shoot by itself.
 */
using CalveNor.TalviDex.Archery;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del tiro con l'arco: la corda tenuta carica il tiro che colpisce il bersaglio, una corda non caricata
    /// non ci arriva, conta solo il bersaglio del tiratore, la CPU tira da sola, ai punti per vincere la vittoria
    /// </summary>
    public class ArcheryTests : Mondo
    {
        private static SistemaBase Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Archery", difficolta);
            return SistemaBase.singletonSistemaArchery;
        }

        private static void Tira(string arco)
        {
            // The bow is held for 0.3 s, which is enough charge for the arrow to reach the target,
            // and then one second is given for the flight.
            Passi.Esegui(new[] { "hold", arco, "0.3", "wait", "1" });
        }

        [Fact]
        public void TreFrecceNelBersaglioVinconoLaPartita()
        {
            var sistema = Avvia();

            Tira("ArcoRosso");
            Tira("ArcoBlu");
            Assert.Equal((1, 1), (sistema.punteggioRosso, sistema.punteggioBlu));
            Tira("ArcoRosso");
            Tira("ArcoRosso");
            Frames.Run(1f);

            // Red, blue, red, red gives 3-1, and red's third hit wins the match.
            Assert.Equal((3, 1), (sistema.punteggioRosso, sistema.punteggioBlu));
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            // Three seconds after the win, the game returns to the menu.
            Frames.Run(3f);
            Assert.False(ControllerMenu.Instance.isInGioco);
        }

        [Fact]
        public void UnaCordaNonCaricataNonArrivaAlBersaglioMaLArcoRiceveUnAltraFreccia()
        {
            var sistema = Avvia();
            var arco = Passi.Trova("ArcoRosso").GetComponent<ArcoArchery>();

            // A tap releases the string without charge: after 1.5 s there is still no point, yet a
            // new arrow is already nocked.
            Passi.Esegui(new[] { "tap", "ArcoRosso", "wait", "1.5" });

            Assert.Equal(0, sistema.punteggioRosso);
            Assert.NotNull(arco.frecciaIncoccata);
            Assert.True(arco.controller.isIncoccata);
        }

        [Fact]
        public void ContaSoloIlBersaglioDelTiratoreEDopoLaVittoriaNonSiSegnaPiu()
        {
            var sistema = Avvia();
            var bersaglioRosso = Passi.Trova("BersaglioRosso").GetComponent<BersaglioArchery>();
            var bersaglioBlu = Passi.Trova("BersaglioBlu").GetComponent<BersaglioArchery>();

            // A hit on the other player's target scores for nobody.
            bersaglioRosso.Colpito(Giocatore.Blu);
            bersaglioBlu.Colpito(Giocatore.Rosso);
            Assert.Equal((0, 0), (sistema.punteggioRosso, sistema.punteggioBlu));
            bersaglioBlu.Colpito(Giocatore.Blu);
            Assert.Equal((0, 1), (sistema.punteggioRosso, sistema.punteggioBlu));

            // Red reaches punteggioPerVincere here; the final 3-1 shows that value is 3. Blue's
            // later hit is ignored once vinto is set.
            for (int i = 0; i < sistema.punteggioPerVincere; i++) bersaglioRosso.Colpito(Giocatore.Rosso);
            bersaglioBlu.Colpito(Giocatore.Blu);
            Assert.True(sistema.vinto);
            Assert.Equal((3, 1), (sistema.punteggioRosso, sistema.punteggioBlu));
        }

        [Fact]
        public void ControLaCPUIlBluTiraDaSolo()
        {
            var sistema = Avvia(Difficolta.Medio);

            Frames.Run(2f);

            // In the two seconds, only the CPU's blue bow has shot, and it scores at least once.
            Assert.True(sistema.punteggioBlu >= 1);
            Assert.Equal(0, sistema.punteggioRosso);
        }

        [Fact]
        public void LaCPUAspettaIlSuoCooldownEChiTiraSpessoLaBatte()
        {
            var sistema = Avvia(Difficolta.Difficile);

            // Four held red shots take about 1.3 s each; the 3-2 result shows the hard CPU landed
            // only two arrows in that time, so red still wins.
            for (int i = 0; i < 4; i++) Tira("ArcoRosso");
            Frames.Run(1f);

            Assert.Equal((3, 2), (sistema.punteggioRosso, sistema.punteggioBlu));
            Assert.Equal(1, Controller.Instance.redWinsCount);
        }
    }
}
