/*
 * Checks the menu's dealings with the studio server. AvviaIlMenu launches the program, builds the
 * "new game coming" panel, and runs two seconds of frames so its requests can finish.
 * Studio.NuovoGioco and Studio.MoreGames render what is on screen as one line of text, and the
 * tests compare that text exactly. One test uses a server backed by a per-test file and counts
 * installations. Another uses a LocalServer whose reply can change mid-test, and the last has no
 * server at all.
 */
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Il server dello studio (LocalServer, all'indirizzo dell'impostazione): la pagina "more games" mostra i giochi con le
    /// sue immagini, il gioco in arrivo i suoi numeri, il contatore dei download conta l'installazione una volta sola;
    /// col server fermo le schede restano senza immagine, il menu dice offline e va avanti.
    /// </summary>
    public class MoreGamesTests : Mondo
    {
        /// <summary>
        /// The path is unique for each test instance, and it is deleted in finally.
        /// </summary>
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
            // The original data path is kept so it can be restored for the base class's cleanup
            // after the test switches installations.
            var primo = Application.persistentDataPath;
            try
            {
                using (Studio.Avvia(fileServer))
                {
                    var nuovo = AvviaIlMenu();
                    Assert.Equal("Nuovo gioco in arrivo: download 1 su 100 (barra 1)", Studio.NuovoGioco(nuovo));
                    Passi.Tap(Passi.Trova("MoreGames"));
                    Frames.Run(1f);
                    Assert.Equal("More games: Knight AM (immagine sì), Kill Me (immagine sì)", Studio.MoreGames());

                    // Lo stesso telefono riavvia l'app: non si conta di nuovo
                    NuovoAvvio();
                    // A relaunch on the same preferences must not be counted again, so the count
                    // stays at 1.
                    Assert.Equal("Nuovo gioco in arrivo: download 1 su 100 (barra 1)", Studio.NuovoGioco(AvviaIlMenu()));

                    // Un'altra installazione sì
                    Application.persistentDataPath = primo + "-altro";
                    NuovoAvvio();
                    Assert.Equal("Nuovo gioco in arrivo: download 2 su 100 (barra 2)", Studio.NuovoGioco(AvviaIlMenu()));
                }
                // After the server is disposed, its file holds one line per counted installation,
                // two here.
                Assert.Equal(2, File.ReadAllLines(fileServer).Length);
            }
            finally
            {
                Frames.Reset();
                if (Directory.Exists(primo + "-altro")) Directory.Delete(primo + "-altro", true);
                // Restoring the path lets Mondo.Dispose delete the first installation's folder.
                Application.persistentDataPath = primo;
                File.Delete(fileServer);
            }
        }

        [Fact]
        public void IDownloadDelServerSiLeggonoComeNumeroEUnaRispostaCheNonLoENonCambiaIlBottone()
        {
            // The route lambda reads risposta each time it is called, so changing it later changes
            // the server's next replies. "57.0" is read as 57, and 57 of 200 is 28.5%, shown as a
            // bar of 28.
            var risposta = "57.0";
            var indirizzo = new System.Uri(AppSetting.Local.MoreGames.Server.value);
            using var server = new LocalServer.Server(indirizzo.Port)
                .Route(indirizzo.AbsolutePath + "/download.php", _ => risposta)
                .Route(indirizzo.AbsolutePath + "/download_necessari.txt", _ => "200").Avvia();
            var nuovo = AvviaIlMenu();
            Assert.Equal("Nuovo gioco in arrivo: download 57 su 200 (barra 28)", Studio.NuovoGioco(nuovo));

            risposta = "n/d";
            var richieste = server.Ricevute.Count;
            Frames.Run(2f);
            // More requests after two seconds prove the counter keeps polling. Since "n/d" is not
            // a number, the shown values stay at 57 and 28.
            Assert.True(server.Ricevute.Count > richieste);
            Assert.Equal("Nuovo gioco in arrivo: download 57 su 200 (barra 28)", Studio.NuovoGioco(nuovo));
        }

        [Fact]
        public void ColServerFermoIlGiocoInArrivoDiceOfflineEIlMenuVaAvanti()
        {
            var nuovo = AvviaIlMenu();

            // No server is started here, so the connection is refused, the panel shows dashes and
            // a 0 bar, and DownloadCounter is switched off.
            Assert.StartsWith("Nuovo gioco in arrivo: download - su - (barra 0) | offline: Connection refused", Studio.NuovoGioco(nuovo));
            Assert.False(Object.FindObjectOfType<DownloadCounter>().enabled);

            Passi.Tap(Passi.Trova("MoreGames"));
            Frames.Run(1f);
            Passi.Tap(Passi.Trova("MoreGames"));
            // A second tap on MoreGames while the page is open must not open another page.
            Assert.Single(Object.FindObjectsOfType<MoreGames>());
            Assert.Equal("More games: Knight AM (immagine no), Kill Me (immagine no)", Studio.MoreGames());
            Passi.Tap(Passi.Trova("Chiudi"));
            Frames.Run(1f);
            Assert.Equal("More games: chiusa", Studio.MoreGames());
        }
    }
}
