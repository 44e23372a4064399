using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Il server dello studio (LocalServer, all'indirizzo dell'impostazione): il gioco in arrivo mostra i suoi numeri, il
    /// contatore dei download conta l'installazione una volta sola; col server fermo il menu dice offline e va avanti.
    /// </summary>
    public class MoreGamesTests : Mondo
    {
        private readonly string fileServer = Path.Combine(Path.GetTempPath(), "studio-test-" + System.Guid.NewGuid().ToString("N"));

        private static NewGameComing AvviaIlMenu()
        {
            Programma.Avvia();
            var nuovo = Studio.CostruisciNelMenu();
            Frames.Run(2f);
            return nuovo;
        }

        [Fact]
        public void IlGiocoInArrivoMostraIDownloadDelServerEIlContatoreContaLInstallazioneUnaVolta()
        {
            var primo = Application.persistentDataPath;
            try
            {
                using (Studio.Avvia(fileServer))
                {
                    var nuovo = AvviaIlMenu();
                    Assert.Equal("Nuovo gioco in arrivo: download 1 su 100 (barra 1)", Studio.NuovoGioco(nuovo));

                    // Lo stesso telefono riavvia l'app: non si conta di nuovo
                    NuovoAvvio();
                    Assert.Equal("Nuovo gioco in arrivo: download 1 su 100 (barra 1)", Studio.NuovoGioco(AvviaIlMenu()));

                    // Un'altra installazione sì
                    Application.persistentDataPath = primo + "-altro";
                    NuovoAvvio();
                    Assert.Equal("Nuovo gioco in arrivo: download 2 su 100 (barra 2)", Studio.NuovoGioco(AvviaIlMenu()));
                }
                Assert.Equal(2, File.ReadAllLines(fileServer).Length);
            }
            finally
            {
                Frames.Reset();
                if (Directory.Exists(primo + "-altro")) Directory.Delete(primo + "-altro", true);
                Application.persistentDataPath = primo;
                File.Delete(fileServer);
            }
        }

        [Fact]
        public void ColServerFermoIlGiocoInArrivoDiceOfflineEIlMenuVaAvanti()
        {
            var nuovo = AvviaIlMenu();

            Assert.StartsWith("Nuovo gioco in arrivo: download - su - (barra 0) | offline: Connection refused", Studio.NuovoGioco(nuovo));
            Assert.False(Object.FindObjectOfType<DownloadCounter>().enabled);
            Programma.ScegliGioco("Tris", null);
        }
    }
}
