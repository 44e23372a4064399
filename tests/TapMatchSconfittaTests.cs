using System.Linq;
using CalveNor.TalviDex.TapMatch.Shared.InputManagement;
using CalveNor.TalviDex.TapMatch.Tutorials;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// TapMatch: il tutorial della prima sconfitta si apre sul game over del vassoio pieno e si chiude col suo bottone;
    /// alla sconfitta dopo non si apre più
    /// </summary>
    public class TapMatchSconfittaTests : Mondo
    {
        // il primo livello ripulito, poi al secondo nove tessere senza tre uguali
        private static void Perdi()
        {
            Programma.ScegliGioco("TapMatch", null);
            foreach (var tessera in "1/1_0 1/5_0 1/1_2 1/5_2 0/0_0 0/0_2 0/2_0 0/4_0 0/4_2 0/6_0 0/2_2 0/6_2".Split(' ')) Passi.Tap(Passi.Trova(tessera));
            Frames.Run(1f);
            foreach (var tessera in "2/1_2 2/5_2 1/1_1 1/1_3 0/0_0 0/2_0 0/0_2 0/2_2 0/2_4".Split(' ')) Passi.Tap(Passi.Trova(tessera));
        }

        [Fact]
        public void AllaPrimaSconfittaIlTutorialSiApreSulGameOverESiChiudeColSuoBottone()
        {
            Programma.Avvia();
            Perdi();
            Assert.IsType<FirstTimeLoseTutorialView>(TutorialsView.instance.currentTutorialView);
            Assert.True(Passi.Trova("GameOver").activeSelf);

            Frames.Run(4f);
            Passi.Tap(Passi.Trova("ChiudiTutorial"));
            Frames.Run(0.5f);
            Assert.Null(TutorialsView.instance.currentTutorialView);
            Assert.False(TutorialsView.instance.gameObject.activeSelf);
            Assert.Null(InputRouter.instance.receiver);

            Passi.Tap(Passi.Trova("Chiudi"));
            Frames.Run(2f);
            Perdi();
            Assert.True(Passi.Trova("GameOver").activeSelf);
            Assert.Null(TutorialsView.instance.currentTutorialView);
        }
    }
}
