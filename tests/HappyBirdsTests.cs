using System.Linq;
using CalveNor.TalviDex.HappyBirds;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole di HappyBirds: chi si volta a un muro dà un punto all'altro colore e le spine cambiano, chi tocca le
    /// spine o il pavimento perde, i punti per vincere chiudono la partita; il tocco sulla propria metà dello schermo
    /// fa saltare, la CPU salta da sola e le sue spine dipendono dalla difficoltà
    /// </summary>
    public class HappyBirdsTests : Mondo
    {
        private static HappyBirdsController Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("HappyBirds", difficolta);
            return Object.FindObjectOfType<HappyBirdsController>();
        }

        /// <summary>
        /// Local x of a spike column, used to see when the spikes change
        /// </summary>
        private static float Colonna(string nome) => Passi.Trova(nome).transform.localPosition.x;

        [Fact]
        public void IlBluCheNonSaltaCadeSulPavimentoEIlRossoVince()
        {
            var happyBirds = Avvia();

            // A tap every 0.6 s keeps red in the air while blue, never tapped, falls
            Passi.Esegui("tap ToccoRosso wait 0.6 tap ToccoRosso wait 0.6 tap ToccoRosso wait 0.6".Split(' '));

            Assert.True(happyBirds.GetBlueBird().isDead);
            Assert.False(happyBirds.GetRedBird().isDead);
            Assert.Equal((1, 1), (happyBirds.punteggioRosso, happyBirds.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Assert.Equal(1, Controller.Instance.redWinsCount);
        }

        [Fact]
        public void AlMuroLUccelloSiVoltaDaUnPuntoAllAltroColoreELeSpineCambiano()
        {
            var happyBirds = Avvia();
            // Il Blu si è già voltato al muro destro: un punto al Rosso, e ora volano verso sinistra
            Assert.Equal((1, 0), (happyBirds.punteggioRosso, happyBirds.punteggioBlu));
            // A negative currSpeed means the birds are flying left
            Assert.True(happyBirds.currSpeed < 0);
            float sinistra = Colonna("SpineSinistra");

            // 0.9 s is enough to reach the left wall and turn, which gives blue a point
            Passi.Esegui("tap ToccoRosso wait 0.9".Split(' '));

            Assert.Equal((1, 1), (happyBirds.punteggioRosso, happyBirds.punteggioBlu));
            Assert.True(happyBirds.currSpeed > 0);
            Assert.NotEqual(sinistra, Colonna("SpineSinistra"));
            // I due muri si dividono gli otto posti: le loro colonne scorrono in tutto di 0.25 * (0 + 1 + ... + 7)
            Assert.Equal(-7f, Colonna("SpineSinistra") + Colonna("SpineDestra"), 3);
        }

        [Fact]
        public void LeSpineUccidonoEVinceLAltro()
        {
            var happyBirds = Avvia();
            var spina = Passi.Trova("SpinaSpineSinistra6").transform.position;

            // Steers red straight onto a spike of the left wall
            happyBirds.GetRedBird().SetTarget(spina);
            Frames.Run(0.7f);

            Assert.True(happyBirds.GetRedBird().isDead);
            Assert.True(happyBirds.roundOver);
            // The round ends at once, and the win banner shows only after a delay
            Frames.Run(1.2f);
            Assert.True(Controller.Instance.vittoriaBlu.activeSelf);
        }

        [Fact]
        public void ArrivatoAiPuntiPerVincereLaPartitaFinisceConLaSuaVittoria()
        {
            var happyBirds = Avvia();
            // One point short, so the next wall turn wins the match with both birds still alive
            happyBirds.punteggioBlu = happyBirds.punteggioPerVincere - 1;

            Passi.Esegui("tap ToccoRosso wait 0.7".Split(' '));

            Assert.Equal(happyBirds.punteggioPerVincere, happyBirds.punteggioBlu);
            Assert.True(happyBirds.roundOver);
            Assert.False(happyBirds.GetRedBird().isDead || happyBirds.GetBlueBird().isDead);
            Frames.Run(1.2f);
            Assert.True(Controller.Instance.vittoriaBlu.activeSelf);
        }

        [Fact]
        public void LaCPUSaltaDaSolaERestaInAriaIlRossoFermoCadeEVinceIlBlu()
        {
            var happyBirds = Avvia(Difficolta.Difficile);

            Passi.Esegui("wait 1".Split(' '));

            // Il Rosso che non salta è caduto sul pavimento (4.5); l'uccello della CPU ha saltato ed è ancora in aria
            Assert.True(happyBirds.GetRedBird().isDead);
            Assert.False(happyBirds.GetBlueBird().isDead);
            Assert.True(happyBirds.GetBlueBird().GetPosition().y > 7f);
            Frames.Run(1.2f);
            Assert.True(Controller.Instance.vittoriaBlu.activeSelf);
        }

        [Fact]
        public void IlToccoFaSaltareSoloLUccelloDellaSuaMetaNonQuelloDellaCPU()
        {
            var happyBirds = Avvia(Difficolta.Difficile);
            // At Difficile the CPU spikes use hardSpikeInterval
            Assert.Equal(happyBirds.hardSpikeInterval, happyBirds.GetSpikes());
            float rosso = happyBirds.GetRedBird().GetPosition().y, blu = happyBirds.GetBlueBird().GetPosition().y;

            // The tap on the blue half is ignored because blue is the CPU, so the blue bird only
            // falls
            Passi.Esegui("tap ToccoBlu tap ToccoRosso".Split(' '));

            Assert.True(happyBirds.GetRedBird().GetPosition().y > rosso);
            Assert.True(happyBirds.GetBlueBird().GetPosition().y < blu);
        }
    }
}
