/*
 * Plays the frog game through its touch buttons and reads jumps, falls, head-butts, fly slots and
 * scores from the frog and controller components. The first test replays taps at fixed times from
 * the start, so its expected scores depend on the game's timing. The other tests set up a single
 * rule, either by placing a frog with Guarda or by hiding a fly.
 */
using System.Linq;
using CalveNor.TalviDex.Rane;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole delle Rane: un insetto sulla strada del salto è un punto, un salto che non arriva a una ninfea finisce in
    /// acqua e la rana rinasce sulla sua ninfea, la rana ferma subisce la capocciata di quella che le salta addosso, le mosche
    /// non sono mai più del massimo, la CPU salta solo verso una ninfea
    /// </summary>
    public class RaneTests : Mondo
    {
        private static ControllerRane Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Rane", difficolta);
            return Object.FindObjectOfType<ControllerRane>();
        }

        private static void Gioca(string passi) => Passi.Esegui(passi.Split(' '));

        private static Rana Rossa() => Passi.Trova("RanaRossa").GetComponent<Rana>();

        /// <summary>
        /// Moves the frog onto the lily pad, records that pad as the one it stands on, and turns it
        /// to the given angle, so its next jump starts from there.
        /// </summary>
        private static void Guarda(Rana rana, string ninfea, float angolo)
        {
            rana.transform.position = Passi.Trova(ninfea).transform.position;
            rana.ninfeaSopra = Passi.Trova(ninfea).transform;
            rana.transform.rotation = Quaternion.Euler(0, 0, angolo);
        }

        [Fact]
        public void LeRaneMangianoGliInsettiSullaStradaEIlRossoVinceTreAUno()
        {
            var rane = Avvia();

            Gioca("wait 5.96 tap ToccoRosso wait 4.66 tap ToccoRosso wait 0.63 tap ToccoRosso wait 1.64 tap ToccoRosso " +
                  "wait 5.79 tap ToccoBlu wait 0.64 tap ToccoBlu wait 4.11 tap ToccoRosso wait 1");

            Assert.Equal((3, 1), (rane.punteggioRosso, rane.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Assert.Equal(1, Controller.Instance.redWinsCount);
        }

        [Fact]
        public void SenzaNinfeaDavantiCadeInAcquaERinasceSullaSuaNinfea()
        {
            var rane = Avvia();
            var rossa = Rossa();
            // Turned 180 degrees, the frog's jump reaches no lily pad.
            rossa.transform.rotation = Quaternion.Euler(0, 0, 180);

            Gioca("tap ToccoRosso wait 0.6");
            Assert.False(rossa.myCollider.enabled);
            // The frog is expected to make a full-length jump from y -3, and its collider is off
            // while it is in the water.
            Assert.Equal(-3f - rossa.distanzaMassimaSalto, rossa.transform.position.y, 2);

            Gioca("wait 2");
            Assert.True(rossa.myCollider.enabled);
            // It reappears on Ninfea0, the red frog's own pad, and no point is scored.
            Assert.Equal(Passi.Trova("Ninfea0").transform.position, rossa.transform.position);
            Assert.Equal(0, rane.punteggioRosso);
        }

        [Fact]
        public void LaRanaFermaSubisceLaCapocciataENonSaltaPerUnSecondo()
        {
            Avvia();
            var rossa = Rossa();
            var blu = Passi.Trova("RanaBlu").GetComponent<Rana>();
            // From Ninfea4 at -31 degrees, the red frog jumps onto the blue one.
            Guarda(rossa, "Ninfea4", -31f);

            Gioca("tap ToccoRosso wait 0.5");
            // Only the frog that is landed on takes the head-butt.
            Assert.True(blu.subisciCollisione);
            Assert.False(rossa.subisciCollisione);
            Gioca("tap ToccoBlu");
            // A stunned frog ignores its own tap.
            Assert.False(blu.isJumping);

            Gioca("wait 1");
            // The stun ends within one second.
            Assert.False(blu.subisciCollisione);
        }

        [Fact]
        public void LeMoscheNonSonoMaiPiuDelMassimoEIlPostoDiQuellaMangiataSiLibera()
        {
            var rane = Avvia();

            Gioca("wait 8");
            var occupate = rane.posizioniMosca.Where(p => p.occupata).ToArray();
            // After 8 seconds the number of flies equals the maximum, and each fly sits exactly at
            // its slot.
            Assert.Equal(rane.moscheMassimeContemporaneamente, occupate.Length);
            Assert.All(occupate, p => Assert.Equal(p.posizione.position, p.mosca.transform.position));

            // Hiding a fly counts as eating it. Its slot must be freed within 0.1 seconds and
            // filled again within 2.
            occupate[0].mosca.SetActive(false);
            Gioca("wait 0.1");
            Assert.False(occupate[0].occupata);
            Gioca("wait 2");
            Assert.Equal(rane.moscheMassimeContemporaneamente, rane.posizioniMosca.Count(p => p.occupata));
        }

        [Fact]
        public void LaCPUSaltaSoloVersoUnaNinfeaEVinceTreAZero()
        {
            var rane = Avvia(Difficolta.Difficile);
            var blu = rane.ranaBlu;

            // RunUntil returns false when the condition never held within 8 seconds, so the CPU
            // frog never fell in the water on its way to winning 3-0.
            Assert.False(Frames.RunUntil(() => !blu.myCollider.enabled, 8f));
            Assert.Equal((0, 3), (rane.punteggioRosso, rane.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaBlu.activeSelf);
        }
    }
}
