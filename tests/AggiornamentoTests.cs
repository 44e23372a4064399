/*
 * The tests set remote config defaults, start either the whole app or a bare RemoteConfigModel,
 * and check how the app uses the values: expired versions, the game order in the menu, and the
 * version comparison operators. Each test that sets a key calls Configura(null, null) in its
 * finally block, so the reset runs whether or not its asserts pass.
 */
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.Models;
using Firebase.RemoteConfig;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Il remote config all'avvio: le versioni scadute portano all'aggiornamento richiesto (e allo store), l'ordine dei
    /// giochi arriva al menu; il confronto delle versioni
    /// </summary>
    public class AggiornamentoTests : Mondo
    {
        /// <summary>
        /// The given key becomes the only default; a null valore passes null instead of a
        /// dictionary, and chiave is then ignored.
        /// </summary>
        private static void Configura(string chiave, string valore)
        {
            FirebaseRemoteConfig.DefaultInstance.SetDefaultsAsync(valore == null ? null : new Dictionary<string, object> { [chiave] = valore });
        }

        [Fact]
        public void UnaVersioneScadutaChiedeLAggiornamentoCheApreLoStore()
        {
            // The list names "0.9" and then the running Application.version, so the current
            // version is one of the expired ones.
            Configura("expiredVersions", "0.9," + Application.version);
            try
            {
                SceneManager.LoadScene(Host.Scene.Loader);
                Assert.True(Frames.RunUntil(() => GameObject.Find("AggiornamentoRichiesto") != null, 30f));
                // After the screen appears, one more second must pass with no Popup object found
                // and menu interaction still off.
                Frames.Run(1f);
                Assert.Null(GameObject.Find("Popup"));
                Assert.False(ControllerMenu.Instance.interazioneAttiva);

                Passi.Tap(Passi.Trova("Aggiorna"));

                // The Aggiorna button must open the store page built from Application.identifier
                // and also request that the app quit.
                Assert.Equal("market://details?id=" + Application.identifier, Application.OpenedUrls.Last());
                Assert.True(Application.QuitRequested);
            }
            finally { Configura(null, null); }
        }

        [Fact]
        public void LOrdineDeiGiochiDelRemoteConfigOrdinaIlMenu()
        {
            Programma.Avvia();
            var ordine = Giochi.Tutti.Select(g => g.parole.titolo).Reverse().ToArray();
            NuovoAvvio();
            // Each title is followed by a comma, so the value ends with one, e.g. "C,B,A,".
            Configura("gamesOrder", string.Concat(ordine.Select(t => t + ",")));
            try
            {
                Programma.Avvia();
                // Intersect keeps the order of ordine and drops titles that are not in panel 0, so
                // equality holds only if that panel lists its games in the reversed order.
                Assert.Equal(ordine.Intersect(Programma.GiochiDelPannello(0)), Programma.GiochiDelPannello(0));
            }
            finally { Configura(null, null); }
        }

        /// <summary>
        /// With version "1.0", a list matches only when one of its comma-separated entries is
        /// exactly "1.0"; "1.0.1", "11.0" and "1" do not match, and an empty list expires nothing.
        /// </summary>
        [Theory]
        [InlineData("", false)]
        [InlineData("1.0", true)]
        [InlineData("0.9,1.0,1.1", true)]
        [InlineData("0.9,1.1", false)]
        [InlineData("1.0.1,11.0,1", false)]
        public void LaVersioneEScadutaSoloSeLaListaLaNominaIntera(string scadute, bool scaduta)
        {
            Application.version = "1.0";
            Configura("expiredVersions", scadute);
            try
            {
                var remoteConfig = new RemoteConfigModel();
                remoteConfig.Initialize();
                Assert.True(remoteConfig.initialized);
                Assert.Equal(scaduta, remoteConfig.isAppVersionExpired);
            }
            finally { Configura(null, null); }
        }

        [Fact]
        public void LeVersioniSiConfrontanoPerMajorPoiMinorPoiHotfix()
        {
            Versione V(int major, int minor, int hotfix) => new Versione { majorVersion = major, minorVersion = minor, hotfixVersion = hotfix };

            // The major version decides first, then minor, then hotfix: 1.2.0 beats 1.1.9 even
            // though its hotfix is lower.
            Assert.True(V(2, 0, 0) > V(1, 9, 9));
            Assert.True(V(1, 2, 0) > V(1, 1, 9));
            Assert.True(V(1, 1, 2) > V(1, 1, 1));
            Assert.True(V(1, 9, 9) < V(2, 0, 0));
            // Equal versions are not less than each other, but both <= and >= hold, and == agrees
            // with Equals.
            Assert.False(V(1, 1, 1) < V(1, 1, 1));
            Assert.True(V(1, 1, 1) <= V(1, 1, 1) && V(1, 1, 1) >= V(1, 1, 1));
            Assert.True(V(1, 1, 1) == V(1, 1, 1) && V(1, 1, 1).Equals(V(1, 1, 1)));
            Assert.True(V(1, 1, 1) != V(1, 1, 2));
        }
    }
}
