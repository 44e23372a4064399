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
            // No Programma.Avvia here: the caller starts once, so the second loss runs with the
            // first-loss tutorial already seen.
            Programma.ScegliGioco("TapMatch", null);
            TapMatchTests.Tocca(TapMatchTests.Livello1);
            Frames.Run(1f);
            TapMatchTests.Tocca(TapMatchTests.NoveSenzaTris);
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
            // Closing the tutorial also releases input.
            Assert.Null(InputRouter.instance.receiver);

            Passi.Tap(Passi.Trova("Chiudi"));
            Frames.Run(2f);
            // Second loss in the same run: game over without the tutorial.
            Perdi();
            Assert.True(Passi.Trova("GameOver").activeSelf);
            Assert.Null(TutorialsView.instance.currentTutorialView);
        }
    }
}
