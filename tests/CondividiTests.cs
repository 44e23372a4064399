/*
 * Drives the menu's sharing and suggestion features and checks what reaches the local server, the
 * Android calls, the web view, the opened URLs and the tutorial video player. AvviaServer starts
 * the program together with the server used by the suggestion and video tests. Aspetta steps
 * frames against a real-time deadline because network replies arrive on wall-clock time, not game
 * time.
 */
using System;
using System.Linq;
using System.Threading;
using EasyMobile;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Dal menu: il suggerimento scritto arriva al server dei suggerimenti (stubs/LocalServer sulla porta dell'impostazione), uno
    /// vuoto non parte; condivisione, link, store e privacy; il video tutorial del gioco scelto
    /// </summary>
    public class CondividiTests : Mondo
    {
        private static LocalServer.Server AvviaConServer()
        {
            Programma.Avvia();
            // The arguments name the menu and the server, and they are passed by reference to
            // Condividi.AvviaServer.
            var args = new[] { "menu", "server" };
            return Condividi.AvviaServer(ref args);
        }

        /// <summary>Fa girare i frame finché la condizione vale, aspettando le risposte della rete (al più 3 s veri)</summary>
        private static bool Aspetta(Func<bool> condizione)
        {
            // The condition is checked before each frame, with 5 ms of real sleep between frames,
            // and the deadline is three real seconds from the start.
            for (var fine = DateTime.UtcNow.AddSeconds(3); !condizione(); Thread.Sleep(5))
            {
                // Past the deadline it gives up and returns false, so the assertion fails instead
                // of hanging.
                if (DateTime.UtcNow > fine) return false;
                Frames.Step();
            }
            return true;
        }

        [Fact]
        public void IlSuggerimentoScrittoArrivaAlServer()
        {
            using var server = AvviaConServer();
            // The suggestion text holds an accented letter and an ampersand, so its encoding is
            // tested.
            Passi.Esegui(new[] { "tap", "Suggerimenti", "type", "CampoSuggerimento", "Più giochi & carte", "tap", "Invia" });

            Assert.True(Aspetta(() => server.Ricevute.Count > 0));
            // Single also checks that exactly one request was sent.
            var richiesta = server.Ricevute.Single();
            Assert.Equal(("POST", "/suggerimenti"), (richiesta.Metodo, richiesta.Percorso));
            // The body is form-encoded, with the suggestion as its last field and escaped, so the
            // ampersand does not split a field.
            Assert.EndsWith("&suggerimento=" + Uri.EscapeDataString("Più giochi & carte"), richiesta.Corpo);
            // A sent suggestion shows the thank-you panel.
            Assert.True(Passi.Trova("Ringraziamento").activeSelf);
        }

        [Fact]
        public void UnSuggerimentoVuotoNonParteFinchéNonSiScrive()
        {
            using var server = AvviaConServer();
            Passi.Esegui(new[] { "tap", "Suggerimenti", "tap", "Invia", "wait", "0.5" });
            // Sending with an empty field makes no request.
            Assert.Empty(server.Ricevute);
            Assert.False(Passi.Trova("MenuSuggerimenti").transform.Find("Ringraziamento").gameObject.activeSelf);
            // The placeholder keeps its default text, and no thank-you appears.
            Assert.Equal("Grazie del suggerimento!", Passi.Trova("Segnaposto").GetComponent<TMPro.TMP_Text>().text);

            // Typing a character and then clearing the field still leaves nothing to send.
            Passi.Esegui(new[] { "type", "CampoSuggerimento", "x", "type", "CampoSuggerimento", "", "tap", "Invia", "wait", "0.5" });
            Assert.Empty(server.Ricevute);
        }

        [Fact]
        public void CondivisioneLinkStoreEPrivacyArrivanoAlTelefono()
        {
            Programma.Avvia();
            // The share button is tapped twice, and Tris is chosen before Store.
            Passi.Esegui(new[] { "tap", "Condividi", "tap", "Condividi", "tap", "Link", "tap", "Privacy", "tap", "Tris", "wait", "0.5", "tap", "Store" });

            // Each share sends its own screenshot, so two are recorded.
            Assert.Equal(2, ScreenshotSharing.Shared.Count(s => s.Contains("Screenshot.jpg")));
            var chiamate = AndroidJavaObject.Calls;
            Assert.Contains("new android.content.Intent(android.intent.action.VIEW, android.net.Uri.parse(https://www.studio.example/))", chiamate);
            // Opening the link ends with the current activity starting the intent built just
            // before.
            Assert.Equal("com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)", chiamate.Last());
            // The privacy page opens in the in-app web view and not through an intent.
            Assert.Equal("https://www.studio.example/privacy/", UnityEngine.Object.FindObjectOfType<WebViewObject>().Url);
            // The store link is built from the application identifier.
            Assert.Equal("market://details?id=" + Application.identifier, Application.OpenedUrls.Last());
        }

        [Fact]
        public void IlVideoTutorialDelGiocoSceltoParteESiFerma()
        {
            using var server = AvviaConServer();
            // Picking Tris in the menu decides which video the tutorial button plays.
            Passi.Esegui(new[] { "tap", "Tris", "wait", "0.5", "tap", "TutorialVideo" });
            var video = ControllerMenu.Instance.menuTutorialVideo.videoStreaming;
            var player = video.videoPlayer;

            // Playback starts only after the stream is fetched from the local server, so it is
            // awaited.
            Assert.True(Aspetta(() => player.isPlaying));
            // The video URL ends with the chosen game's name.
            Assert.EndsWith("/video/Tris.mp4", player.url);
            // The thumbnail is hidden while the video plays.
            Assert.False(video.thumbnailRawImage.gameObject.activeSelf);
            Passi.Esegui(new[] { "tap", "ChiudiVideo" });
            // Closing the video also stops the player.
            Assert.False(player.isPlaying);
        }
    }
}
