using CalveNor.TalviDex.GuardieLadri;
using Host;
using UnityEngine;
using Xunit;
using static CalveNor.TalviDex.GuardieLadri.PersonaggioGuardieLadri;

namespace Tests
{
    /// <summary>
    /// Le regole di Guardie e Ladri: la luce della guardia prende il ladro fuori dall'ombra, il ladro che raccoglie tutte
    /// le monete fa il punto, a ogni punto i ruoli si scambiano e le monete tornano; la CPU nei due ruoli
    /// </summary>
    public class GuardieLadriTests : Mondo
    {
        private static ManagerGuardieLadri Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("GuardieLadri", difficolta);
            return Object.FindObjectOfType<ManagerGuardieLadri>();
        }

        [Fact]
        public void LaGuardiaPrendeIlLadroPoiDaLadroRaccoglieLeMoneteEVince()
        {
            var manager = Avvia();
            // Red starts as the guard, and moving toward the blue character brings the light onto
            // the thief
            string[] guardia = { "drag", "JoystickRosso", "PersonaggioBlu", "wait", "2" };
            // Four drags toward the coin, 0.4 s each, to pick up all the coins as the thief
            string[] moneta = { "drag", "JoystickRosso", "Moneta2", "wait", "0.4" };

            Passi.Esegui(guardia);
            Assert.Equal((1, 0), (manager.punteggioRosso, manager.punteggioBlu));
            // After a point the roles swap, so red is now the thief
            Assert.Equal(TipoGuardieLadri.Ladro, manager.personaggioRosso.ruolo);
            for (int i = 0; i < 4; i++) Passi.Esegui(moneta);
            Frames.Run(1f);
            Assert.Equal(2, manager.punteggioRosso);
            Passi.Esegui(guardia);

            Assert.Equal((3, 0), (manager.punteggioRosso, manager.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void NellOmbraLaLuceNonPrendeIlLadroFuoriSiEIRuoliSiScambiano()
        {
            var manager = Avvia();
            var guardia = manager.personaggioRosso;
            var ladro = manager.personaggioBlu;
            // The guard stands below the thief with the light cone pointing up, and the thief is
            // at a spot in the shadow
            guardia.transform.position = new Vector3(-1.8f, -2f, 0);
            guardia.controller.UpdateConoLuce(Quaternion.identity, Vector3.up);
            ladro.transform.position = new Vector3(-1.8f, 0, 0);

            Frames.Run(0.5f);
            // Inside the beam but in the shadow: no point
            Assert.True(ladro.isColpitoDalFascio && ladro.isInOmbra);
            Assert.Equal(0, manager.punteggioRosso);

            // At y 1.2 the thief is out of the shadow but still in the beam
            ladro.transform.position = new Vector3(-1.8f, 1.2f, 0);
            Frames.Run(1.5f);
            Assert.Equal((1, 0), (manager.punteggioRosso, manager.punteggioBlu));
            Assert.Equal(TipoGuardieLadri.Guardia, ladro.ruolo);
            // After the point the coins are back to three and the guard is back at its spawn
            Assert.Equal(3, manager.MoneteTotali);
            Assert.Equal(manager.spawnRosso.position, guardia.transform.position);
        }

        [Fact]
        public void LaCPULadraRaccoglieLeMoneteELaCPUGuardiaGiraPerLaSuaMeta()
        {
            var manager = Avvia(Difficolta.Medio);
            Assert.True(manager.personaggioBlu.CPU);

            // The blue CPU starts as the thief and collects the coins within 6 s
            Frames.Run(6f);
            Assert.Equal((0, 1), (manager.punteggioRosso, manager.punteggioBlu));
            // After the point the three coins exist again
            Assert.Equal(3, Object.FindObjectsOfType<Gettone>().Length);
            Assert.Equal(TipoGuardieLadri.Guardia, manager.personaggioBlu.ruolo);

            // Colpita dalla luce a fine round da ladra, la guardia CPU non resta a tremare sul posto: gira per la sua metà
            Assert.True(Frames.RunUntil(() => Mathf.Abs(manager.personaggioBlu.transform.position.x) > 0.5f, 10f));
        }
    }
}
