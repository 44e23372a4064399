/*
 * Covers the Pirati game: shield and ship swing, ball bounce and speed-up, lives and wins, the
 * cannon fire cap and the CPU. AvviaSenzaCannoni lets the camera intro run, turns off tapping and
 * deactivates every cannonball. That lets each test spawn its own balls with Palla, which converts
 * a world position into the ball container's local space and sets the ball's direction.
 */
using CalveNor.TalviDex.Pirati;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole dei Pirati: lo scudo alzato tenendo premuto rimanda le palle e la nave va e torna tra i suoi limiti, la palla
    /// che accelera a ogni rimbalzo, la palla oltre il punto di non ritorno che toglie una vita fino alla vittoria dell'altro,
    /// i cannoni che sparano più palle col tempo; la CPU che alza lo scudo e gira verso la palla
    /// </summary>
    public class PiratiTests : Mondo
    {
        private static ControllerPirati Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Pirati", difficolta);
            return Object.FindObjectOfType<ControllerPirati>();
        }

        /// <summary>
        /// Dopo l'entrata della telecamera: niente cannoni e nessuna palla in gioco
        /// </summary>
        private static ControllerPirati AvviaSenzaCannoni(Difficolta? difficolta = null)
        {
            var pirati = Avvia(difficolta);
            // 1.2 seconds covers the camera entry before the cannons are turned off.
            Frames.Run(1.2f);
            pirati.canTap = false;
            pirati.poolPalleCannone.DisattivaTutti();
            return pirati;
        }

        private static PallaCannone Palla(ControllerPirati pirati, Vector3 posizione, Vector3 direzione)
        {
            // The pool places the new ball at a local position, hence the InverseTransformPoint on
            // the world position.
            var palla = pirati.poolPalleCannone.Instantiate(pirati.containerPalle.InverseTransformPoint(posizione));
            palla.GetComponent<PallaCannone>().direzione = direzione;
            return palla.GetComponent<PallaCannone>();
        }

        [Fact]
        public void TenendoAltoLoScudoIlRossoRimandaLePalleAlBluEVinceTreAZero()
        {
            var pirati = Avvia();

            // Holding the red hull for 15 seconds, with no other input, is expected to win 3 to 0.
            Passi.Esegui(new[] { "hold", "ScafoRosso", "15" });

            Assert.Equal((3, 0), (pirati.punteggioRosso, pirati.punteggioBlu));
            Assert.True(pirati.vinto);
            Assert.Equal(1, Controller.Instance.redWinsCount);
        }

        [Fact]
        public void LoScudoSiAlzaTenendoPremutoENaveVaETornaTraISuoiLimitiFinoAlRilascio()
        {
            var nave = AvviaSenzaCannoni().naveRossa;

            Passi.Premi(Passi.Trova("ScafoRosso"));
            Assert.True(nave.scudo.gameObject.activeSelf);
            float minima = 0, massima = 0;
            // Over 360 frames the rotation is read as a signed angle through DeltaAngle, so swings
            // below zero come out negative instead of near 360.
            for (int frame = 0; frame < 360; frame++)
            {
                Frames.Step();
                float rotazione = Mathf.DeltaAngle(0, nave.transform.eulerAngles.z);
                (minima, massima) = (Mathf.Min(minima, rotazione), Mathf.Max(massima, rotazione));
            }
            // The swing must reach 40 to 45 degrees one way and -45 to -30 degrees the other.
            Assert.InRange(massima, 40f, 45f);
            Assert.InRange(minima, -45f, -30f);

            Passi.Rilascia();
            Assert.False(nave.scudo.gameObject.activeSelf);
        }

        [Fact]
        public void LoScudoRimandaIndietroLaPallaCheAcceleraARimbalzo()
        {
            var pirati = AvviaSenzaCannoni();
            Passi.Premi(Passi.Trova("ScafoRosso"));
            // A ball at y -1.5 moving down meets the raised red shield.
            var palla = Palla(pirati, new Vector3(0, -1.5f), Vector3.down);

            Frames.Run(0.5f);

            Assert.True(palla.direzione.y > 0);
            // After the bounce it points upward at speed 3.3, and Red still has all 3 lives.
            Assert.Equal(3.3f, palla.velocita, 3);
            Assert.Equal(3, pirati.punteggioRosso);
        }

        [Fact]
        public void LaPallaOltreIlPuntoDiNonRitornoTogliUnaVitaEAZeroVinceLAltro()
        {
            var pirati = AvviaSenzaCannoni();
            var nave = pirati.naveBlu;

            // A ball placed on the blue ship's anchor with no direction is removed in a single
            // frame and takes one life, so the scores read as lives, 3 and 2.
            var palla = Palla(pirati, nave.ancora.position, Vector3.zero);
            Frames.Step();
            Assert.False(palla.gameObject.activeSelf);
            Assert.Equal((3, 2), (pirati.punteggioRosso, pirati.punteggioBlu));
            Assert.Equal(nave.coloreScafoColpito, nave.scafoNave.color);
            Frames.Run(1.1f);
            // After 1.1 seconds the hull is back to white and its x scale reads 0.5.
            Assert.Equal(Color.white, nave.scafoNave.color);
            Assert.Equal(0.5f, nave.scafoNave.transform.localScale.x, 3);

            // Two more balls on the anchor take the remaining lives and end the match.
            for (int vita = 2; vita > 0; vita--)
            {
                Palla(pirati, nave.ancora.position, Vector3.zero);
                Frames.Step();
            }
            Assert.True(pirati.vinto);
            Frames.Run(1.1f);
            Assert.Equal(1, Controller.Instance.redWinsCount);
        }

        [Fact]
        public void ICannoniSparanoUnaPallaInPiuOgniDieciSecondiFinoATre()
        {
            var pirati = Avvia();
            Frames.Run(1.2f);
            // Both scores are set to 100 so that no side loses during the 25 seconds.
            pirati.punteggioRosso = pirati.punteggioBlu = 100;

            // Each second, the number of active balls must stay within the current cap; by the end
            // the cap is 3 and all three balls are in play.
            for (int secondo = 0; secondo < 25; secondo++)
            {
                Frames.Run(1f);
                Assert.True(pirati.poolPalleCannone.GetNumeroOggettiAttivi() <= pirati.palleMassimeInGioco);
            }

            Assert.Equal(3, pirati.palleMassimeInGioco);
            Assert.Equal(3, pirati.poolPalleCannone.GetNumeroOggettiAttivi());
        }

        [Fact]
        public void LaCPUAlzaLoScudoEGiraVersoLaPallaConLaSuaDifficolta()
        {
            var pirati = AvviaSenzaCannoni(Difficolta.Difficile);
            var nave = pirati.naveBlu;
            Assert.True(nave.CPU);

            // A still ball at (-1, 1.73); within two seconds the hard CPU raises its shield and
            // turns to between 28 and 36 degrees.
            Palla(pirati, new Vector3(-1, 1.73f), Vector3.zero);
            Frames.Run(2f);

            Assert.True(nave.scudo.gameObject.activeSelf);
            Assert.InRange(nave.transform.eulerAngles.z, 28f, 36f);
            Assert.True(nave.difficoltaCPU > 3.5f);
        }
    }
}
