using CalveNor.TalviDex.HotPotato;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole della patata bollente: il lancio vicino alla mira arriva in mano all'altro, uno storto cade e il punto va
    /// all'altro giocatore, il tempo del round finito brucia chi la tiene, i punti fino alla vittoria; la CPU che lancia da sé
    /// </summary>
    public class HotPotatoTests : Mondo
    {
        private static HotPotatoController Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("HotPotato", difficolta);
            return Object.FindObjectOfType<HotPotatoController>();
        }

        /// <summary>
        /// The hand holding the potato is the parent of the potato
        /// </summary>
        private static string ManoDellaPatata() => Passi.Trova("Patata").transform.parent.name;

        [Fact]
        public void IlLancioInMiraArrivaAlBluEIlSuoLancioStortoCadeDandoIlPuntoAlRosso()
        {
            var hotPotato = Avvia();
            Assert.Equal("ManoRosso", ManoDellaPatata());

            // A tap on your own character throws toward the other one; 1.2 s covers the flight
            Passi.Esegui(new[] { "tap", "PersonaggioRosso", "wait", "1.2" });
            Assert.Equal("ManoBlu", ManoDellaPatata());
            Assert.Equal(Giocatore.Blu, hotPotato.holder);

            // Blue's throw goes off target and drops, so the point goes to red
            Passi.Esegui(new[] { "tap", "PersonaggioBlu", "wait", "2" });
            Assert.Equal((1, 0), (hotPotato.punteggioRosso, hotPotato.punteggioBlu));
            // The score is the last word of the label
            Assert.Equal("1", Controller.Instance.scrittaPuntiROSSO.text.Split(' ')[^1]);
            // Chi ha perso il round ricomincia con la patata in mano
            Assert.Equal(Giocatore.Blu, hotPotato.turn);
            Assert.Equal("ManoBlu", ManoDellaPatata());
        }

        [Fact]
        public void UnTapNellaMetaDellAltroNonLanciaLaPatata()
        {
            Avvia();

            // Red holds the potato, so a tap on the blue character throws nothing
            Passi.Esegui(new[] { "tap", "PersonaggioBlu", "wait", "1.2" });

            Assert.Equal("ManoRosso", ManoDellaPatata());
        }

        [Fact]
        public void FinitoIlTempoDelRoundIlPuntoVaAllAltroDiChiTieneLaPatata()
        {
            var hotPotato = Avvia();

            // When the round time runs out red still holds the potato, so blue scores and red
            // starts the next round
            Frames.Run(ControllerLivello.DURATA_IN_SECONDI_DEL_ROUND);

            Assert.Equal((0, 1), (hotPotato.punteggioRosso, hotPotato.punteggioBlu));
            Assert.Equal(Giocatore.Rosso, hotPotato.turn);
        }

        [Fact]
        public void ArrivatoAiPuntiPerVincereIlControllerDaLaVittoria()
        {
            var hotPotato = Avvia();

            // After the first point blue holds the potato, and each of its off-target throws gives
            // red one more point
            Passi.Esegui("tap PersonaggioRosso wait 1.2 tap PersonaggioBlu wait 2 tap PersonaggioBlu wait 2 tap PersonaggioBlu wait 2".Split(' '));

            Assert.Equal(3, hotPotato.punteggioRosso);
            Assert.True(hotPotato.vinto);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void LaCPUPrendeELanciaDaSolaConPiuProbabilitaDiSegnoAllaDifficoltaPiuAlta()
        {
            var hotPotato = Avvia(Difficolta.Facile);

            Passi.Esegui(new[] { "tap", "PersonaggioRosso", "wait", "2.36", "tap", "PersonaggioRosso", "wait", "3" });
            // La CPU ha preso il lancio del Rosso e l'ha rilanciato da sé, storto: la patata è caduta
            Assert.Equal((1, 1), (hotPotato.punteggioRosso, hotPotato.punteggioBlu));

            float velocitaFacile = 0f, velocitaDifficile = 0f;
            // The speed is written through ref within the range of the current difficulty, and the
            // chance is returned
            float probabilitaFacile = hotPotato.GetBotScoreChance(ref velocitaFacile);
            // Changing the difficulty field changes the next call
            hotPotato.impostazioneDifficolta = Difficolta.Difficile;
            float probabilitaDifficile = hotPotato.GetBotScoreChance(ref velocitaDifficile);
            Assert.InRange(velocitaFacile, hotPotato.speedEasyMinMax.x, hotPotato.speedEasyMinMax.y);
            Assert.InRange(velocitaDifficile, hotPotato.speedHardMinMax.x, hotPotato.speedHardMinMax.y);
            Assert.True(probabilitaDifficile > probabilitaFacile);
        }
    }
}
