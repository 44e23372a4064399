/*
 * Plays Topolini from the menu and checks scores, cheese respawn, paw hits and stun timing. Tests
 * move objects directly and then run frames. AvviaSenzaCaso waits out startup and disables the
 * controller component. It also hides the cheese and puts the red mouse at y -4 and the blue mouse
 * at y 4. Tests that use it place the cheese themselves with MettiFormaggio.
 */
using CalveNor.TalviDex.Topolini;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole dei Topolini: il formaggio preso fa punto e ricompare, la zampa che si abbatte su un topo dà il punto
    /// all'altro e lo rimanda nella tana, un tocco stordisce il topo, il dito della CPU stordisce il topo Rosso
    /// </summary>
    public class TopoliniTests : Mondo
    {
        private static ControllerTopolini Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Topolini", difficolta);
            return Object.FindObjectOfType<ControllerTopolini>();
        }

        /// <summary>
        /// Dopo l'avvio, niente zampe né formaggi a caso (il formaggio è messo dove serve) e i topi fermi nelle tane
        /// </summary>
        private static ControllerTopolini AvviaSenzaCaso(Difficolta? difficolta = null)
        {
            var topolini = Avvia(difficolta);
            // A disabled MonoBehaviour gets no Update calls. The three seconds run afterwards let
            // startup finish before the mice are moved.
            topolini.enabled = false;
            topolini.formaggio.gameObject.SetActive(false);
            Frames.Run(3f);
            // The paw test relies on these positions: it checks that blue goes back to y 4.
            topolini.topoRosso.transform.position = new Vector3(0, -4, 0);
            topolini.topoBlu.transform.position = new Vector3(0, 4, 0);
            return topolini;
        }

        private static void MettiFormaggio(ControllerTopolini topolini, float y)
        {
            topolini.formaggio.transform.position = new Vector3(0, y, 0);
            topolini.formaggio.gameObject.SetActive(true);
        }

        [Fact]
        public void IlRossoStordisceIlTopoBluEVinceLaPartita()
        {
            var topolini = Avvia();

            // At most 50 taps, so a game that never ends fails instead of hanging. Each tap stuns
            // blue and is followed by a 0.45 s wait; red ends 5 to 1.
            for (int i = 0; i < 50 && !topolini.vinto; i++)
                Passi.Esegui(new[] { "tap", "TopolinoBlu", "wait", "0.45" });

            Assert.Equal((5, 1), (topolini.punteggioRosso, topolini.punteggioBlu));
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void IlTopoCheArrivaAlFormaggioFaPuntoEIlFormaggioRicompareNellaSuaArea()
        {
            var topolini = Avvia();

            // With the cheese at y -2, red reaches it within a second. The cheese then stays
            // hidden for sogliaFormaggio seconds and reappears inside areaFormaggio.
            MettiFormaggio(topolini, -2f);
            Frames.Run(1f);

            Assert.Equal((1, 0), (topolini.punteggioRosso, topolini.punteggioBlu));
            Assert.False(topolini.IsFormaggioAttivo());
            Frames.Run(topolini.sogliaFormaggio);
            Assert.True(topolini.IsFormaggioAttivo());
            Assert.True(topolini.areaFormaggio.IsPositionInside(topolini.formaggio.transform.position));
        }

        [Fact]
        public void LaZampaCheSiAbbatteSulTopoDaIlPuntoAllAltroELoRimandaNellaTana()
        {
            var topolini = AvviaSenzaCaso();
            var zampa = topolini.zampe[0];
            // Blue is moved to y 1 under paw 0. Entering gives no point, and only AbbassaZampa
            // scores for red and sends blue back to y 4.
            topolini.topoBlu.transform.position = new Vector3(0, 1, 0);

            topolini.zampaGatto = zampa;
            zampa.Entra(1f);
            Frames.Run(0.5f);
            Assert.Equal(0, topolini.punteggioRosso);
            zampa.AbbassaZampa();
            Frames.Run(0.3f);

            Assert.Equal((1, 0), (topolini.punteggioRosso, topolini.punteggioBlu));
            Assert.Equal(4f, topolini.topoBlu.transform.position.y, 3);
        }

        [Fact]
        public void UnToccoStordisceIlTopoPerMezzoSecondo()
        {
            var topolini = AvviaSenzaCaso();
            MettiFormaggio(topolini, 2f);
            var topo = topolini.topoBlu.transform;

            // The tapped blue mouse does not move for 0.4 s. By 0.7 s it has moved down from y 4
            // toward the cheese at y 2.
            Passi.Tap(topo.gameObject);
            var y = topo.position.y;
            Frames.Run(0.4f);
            Assert.Equal(y, topo.position.y);
            Frames.Run(0.3f);

            Assert.True(topo.position.y < y);
        }

        [Fact]
        public void IlDitoDellaCPUStordisceIlTopoRossoQuandoEsceIlFormaggio()
        {
            var topolini = AvviaSenzaCaso(Difficolta.Difficile);
            var rosso = topolini.topoRosso.transform;
            var blu = topolini.topoBlu.transform;

            MettiFormaggio(topolini, -2f);
            // Two frames let the game see the cheese before the positions are read. Red stays
            // still for the next 0.4 s while blue moves down. Red still scores within a further
            // second.
            Frames.Run(2 * Frames.FrameTime);
            var (yRosso, yBlu) = (rosso.position.y, blu.position.y);
            Frames.Run(0.4f);

            Assert.Equal(yRosso, rosso.position.y);
            Assert.True(blu.position.y < yBlu);
            Frames.Run(1f);
            Assert.Equal(1, topolini.punteggioRosso);
        }
    }
}
