/*
 * Exercises the Sottacqua game through the host: each test calls Avvia to start the program and
 * load the game, then takes the ControllerSottacqua from the scene. It then drives the game with
 * scripted drags and waits, or sets fields directly and steps frames. Assertions read the scores,
 * fish life and colour, positions and the blocks spawned under containerBlocchi.
 */
using System.Linq;
using CalveNor.TalviDex.Sottacqua;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole di Sottacqua: chi resta dietro il bordo della vista o senza vita perde; un colpo toglie vita, sbalza e fa
    /// lampeggiare il pesce invincibile; la vista accelera e crea blocchi sempre più difficili; la CPU segue i checkpoint
    /// </summary>
    public class SottacquaTests : Mondo
    {
        private static ControllerSottacqua Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Sottacqua", difficolta);
            return Object.FindObjectOfType<ControllerSottacqua>();
        }

        /// <summary>
        /// Empty tokens are dropped, so the trailing space left by each repeated fragment does not
        /// become an empty step.
        /// </summary>
        private static void Gioca(string passi) => Passi.Esegui(passi.Split(' ', System.StringSplitOptions.RemoveEmptyEntries));

        [Fact]
        public void IlRossoPassaSopraIlCoralloEIlBluRimastoIndietroPerde()
        {
            var sottacqua = Avvia();

            // Two north-east drags lift Red and four east drags carry it past the first block;
            // Blue gets no input and is expected to end behind the left border.
            Gioca("drag JoystickRosso NordEstRosso wait 0.3 drag JoystickRosso NordEstRosso wait 0.3 " +
                  string.Concat(Enumerable.Repeat("drag JoystickRosso EstRosso wait 0.3 ", 4)) + "wait 2");

            Assert.Equal((1, 0), (sottacqua.punteggioRosso, sottacqua.punteggioBlu));
            Assert.Equal(sottacqua.vitaMassima, sottacqua.pesceRosso.vita);
            Assert.True(sottacqua.pesceRosso.transform.position.x > sottacqua.containerBlocchi.GetChild(0).position.x);
            Assert.True(sottacqua.pesceBlu.transform.position.x < sottacqua.posizioneBordoSinistro.position.x);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void LaCPUPassaPeiVarchiEIlRossoCheSbatteSuiCoralliPerde()
        {
            var sottacqua = Avvia(Difficolta.Medio);

            Gioca(string.Concat(Enumerable.Repeat("drag JoystickRosso EstRosso wait 0.3 ", 10)) + "wait 1");

            Assert.Equal((0, 1), (sottacqua.punteggioRosso, sottacqua.punteggioBlu));
            Assert.Equal(0, sottacqua.pesceRosso.vita);
            Assert.Equal(sottacqua.vitaMassima, sottacqua.pesceBlu.vita);
            Assert.Equal(sottacqua.frequenzaControlloCPUMedium, sottacqua.pesceBlu.frequenzaControlloCPU);
            Assert.True(Controller.Instance.vittoriaBlu.activeSelf);
        }

        [Fact]
        public void UnColpoTogliVitaSbalzaEFaLampeggiareIlPesceInvincibileESenzaVitaPerde()
        {
            var sottacqua = Avvia();
            var blu = sottacqua.pesceBlu;
            var corallo = sottacqua.containerBlocchi.GetChild(0).Find("Corallo");
            void Tocca()
            {
                // Places Blue 0.7 units left of the first block's Corallo and steps two frames
                // before anything is checked.
                blu.transform.position = corallo.position + Vector3.left * 0.7f;
                Frames.Step();
                Frames.Step();
            }

            Tocca();
            // Across three touches life goes 2, 2, 1: the second touch lands inside the
            // invincibility window, the third comes after durataInvicibilitaDanno has run.
            Assert.Equal(2, blu.vita);
            Assert.True(blu.rigidbodyPesce.velocity.x < 0);
            Assert.Equal(blu.coloreLampeggia, blu.spriteCorpo.color);
            Tocca();
            Assert.Equal(2, blu.vita);
            Frames.Run(blu.durataInvicibilitaDanno);
            Assert.Equal(Color.blue, blu.spriteCorpo.color);
            Tocca();
            Assert.Equal(1, blu.vita);

            // The extra 0.1 s puts the window behind; the direct Pirana hit is then expected to
            // end the round with Red's point.
            Frames.Run(blu.durataInvicibilitaDanno + 0.1f);
            blu.PrendiDanno(blu.dannoPirana, Vector3.zero, blu.transform.position + Vector3.right, PesceSottacqua.TipoDanno.Pirana);
            Frames.Step();
            Assert.Equal((1, 0), (sottacqua.punteggioRosso, sottacqua.punteggioBlu));
        }

        [Fact]
        public void LaVistaAcceleraECreaIBlocchiDavantiSempreDifficili()
        {
            var sottacqua = Avvia();
            int blocchi = sottacqua.containerBlocchi.childCount;

            // Setting the timer to secondiPerDifficoltaMassima and shifting the camera by one
            // block spacing lets a single frame reach top speed and spawn one block.
            sottacqua.timerGioco = sottacqua.secondiPerDifficoltaMassima;
            sottacqua.containerCamera.position += Vector3.right * sottacqua.distanzaBlocchi;
            Frames.Step();

            Assert.Equal(sottacqua.intervalloVelocitaCamera.y, sottacqua.velocitaMovimentoCamera, 3);
            var nuovo = sottacqua.containerBlocchi.GetChild(blocchi);
            Assert.Equal(blocchi + 1, sottacqua.containerBlocchi.childCount);
            Assert.Equal("BloccoVarco(Clone)", nuovo.name);
            // Expected x is spawnerBlocchi.x plus one spacing per existing block: with 3 blocks, a
            // spacing of 10 and the spawner at 5, that is 35.
            Assert.Equal(sottacqua.spawnerBlocchi.x + sottacqua.distanzaBlocchi * blocchi, nuovo.position.x, 3);
        }

        [Fact]
        public void LaCPUVaAlCheckpointDavantiESenzaMetaDavantiSiLasciaPortare()
        {
            var blu = Avvia(Difficolta.Difficile).pesceBlu;
            // GetComponentsInChildren includes the block's own transform, so this takes the first
            // Checkpoint-tagged transform anywhere in the first block.
            var ingresso = blu.controller.containerBlocchi.GetChild(0).GetComponentsInChildren<Transform>().First(t => t.CompareTag("Checkpoint"));

            blu.transform.position = ingresso.position + new Vector3(-1.5f, -1.5f, 0);
            Frames.Run(0.3f);
            Assert.True(blu.rigidbodyPesce.velocity.x > 0 && blu.rigidbodyPesce.velocity.y > 0);

            // Moved far ahead to x 30 and with its velocity zeroed, the CPU fish is expected to
            // stay at rest rather than steer.
            blu.transform.position = new Vector3(30, 0, 0);
            Frames.Run(0.15f);
            blu.rigidbodyPesce.velocity = Vector2.zero;
            Frames.Run(0.3f);
            Assert.Equal(Vector2.zero, blu.rigidbodyPesce.velocity);
        }
    }
}
