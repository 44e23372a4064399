/*
 * Checks when interstitial, app open and banner ads are requested, using an ad network that never
 * fills a request, by matching messages in the Unity log. The constructor resets the store statics
 * and collects every log message into log. Teardown removes the handler, clears the app open
 * manager's static instance and any owned products, then runs the world teardown. GiocaEdEsci
 * plays Tris for a set time and then exits, which is when the ad check runs. 5 and 25 seconds fall
 * either side of the interval, and 305 seconds tests the five-minute case with ads removed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CalveNor.TalviDex.Menus;
using Host;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// La pubblicità tra una partita e l'altra: l'interstitial si chiede al suo intervallo, la rete non lo riempie e al
    /// suo posto c'è la pubblicità della casa con il conto alla rovescia; al ritorno nell'app l'app open ad e il banner;
    /// nessuna pubblicità si riempie e l'app va avanti
    /// </summary>
    public class PubblicitaTests : Mondo, IDisposable
    {
        /// <summary>
        /// Only the message text is kept; the stack and log type are dropped.
        /// </summary>
        private readonly List<string> log = new();

        public PubblicitaTests()
        {
            IAPManager.controllerStore = null;
            IAPManager.controllerProvider = null;
            // The handler is added here and removed in Dispose, so each test sees only its own
            // messages.
            Application.logMessageReceived += Registra;
        }

        void IDisposable.Dispose()
        {
            Application.logMessageReceived -= Registra;
            // The manager keeps a private static instance, and setting it to null makes the next
            // test build a new one. If the field is renamed, GetField returns null and this line
            // throws.
            typeof(CalveNor.Shared.Ads.AdMob.AppOpenAdManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            UnityPurchasingTestHooks.ClearOwned();
            Dispose();
        }

        private void Registra(string messaggio, string stack, LogType tipo) => log.Add(messaggio);

        private static MenuHouseAd HouseAd => ControllerMenu.Instance.menuHouseAd;

        /// <summary>Tris giocato per quei secondi, poi l'uscita dal gioco</summary>
        private static void GiocaEdEsci(float secondi)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Tris", null);
            Frames.Run(secondi);
            Passi.Tap(Passi.Trova("Esci"));
            // Leaves 1.5 seconds for the exit and for any ad to appear.
            Frames.Run(1.5f);
        }

        [Fact]
        public void LInterstitialNonCaricatoLasciaIlPostoAllaCasaEIlGiocoSuccessivoParte()
        {
            GiocaEdEsci(25);

            // The interstitial is requested and gets no fill, so none is shown and the house ad
            // opens in its place.
            Assert.Contains("[ADS] interstitial non caricato: Code: 3, Message: No fill.", log);
            Assert.False(AdManager.IsLoaded(AdManager.INTERSTITIAL));
            Assert.Equal(0, AdManager.Instance.adMostrati);
            Assert.True(HouseAd.gameObject.activeSelf);
            // The countdown starts at 5 and reads 3 after 2.1 seconds. Past five seconds the close
            // button replaces it.
            Assert.Equal("5", HouseAd.secondsText.text);
            Assert.False(HouseAd.closeButton.activeSelf);
            Frames.Run(2.1f);
            Assert.Equal("3", HouseAd.secondsText.text);
            Frames.Run(3);
            Assert.True(HouseAd.closeButton.activeSelf);
            Assert.False(HouseAd.secondsTextWrapper.activeSelf);

            Passi.Tap(Passi.Trova("ChiudiHouseAd"));
            Assert.False(HouseAd.gameObject.activeSelf);
            // Closing the house ad logs its impression, and the menu can still start another game.
            Assert.Contains("[TemHouse] impression promozione", log);
            Programma.ScegliGioco("Astronavi", null);
            Assert.Equal("Astronavi", Controller.Instance.giocoSelezionato.parole.titolo);
        }

        [Fact]
        public void AlRitornoNellAppLAppOpenNonCaricatoEIlBannerFallitoLascianoAndareAvanti()
        {
            // Starts from the loader scene, as a real launch does, and waits up to 30 seconds for
            // the consent popup.
            UnityEngine.SceneManagement.SceneManager.LoadScene(Scene.Loader);
            Frames.RunUntil(() => GameObject.Find("Popup") != null, 30f);
            Frames.Run(1f);
            Assert.Contains("Error: AppOpen failed to load an ad with error : Code: 3, Message: No fill.", log);

            // Nel menu d'avvio (il consenso) il banner non si chiede
            Passi.Esegui(new[] { "background", "2" });
            // After the background step in the consent menu the game unpauses, but no banner is
            // requested there.
            Frames.Run(0.5f);
            Assert.Contains("Unpausing the game", log);
            Assert.DoesNotContain(log, riga => riga.StartsWith("[ADS] banner"));

            Passi.Tap(Passi.Trova("Play"));
            // Waits until the main menu accepts input and the start phase is over, then leaves the
            // app again. This time a banner is requested.
            Frames.RunUntil(() => ControllerMenu.Instance.interazioneAttiva && !ControllerMenu.Instance.isStartGame, 10f);
            Passi.Esegui(new[] { "background", "2" });
            Frames.Run(0.5f);
            Assert.Contains("[ADS] banner non caricato: Code: 3, Message: No fill.", log);
            Programma.ScegliGioco("Tris", null);
            Assert.Equal("Tris", Controller.Instance.giocoSelezionato.parole.titolo);
        }

        [Fact]
        public void PrimaDellIntervalloNonSiChiedeNessunaPubblicita()
        {
            GiocaEdEsci(5);

            // Before the interval the ad manager only logs that it cannot show an ad.
            Assert.Contains("[ADS][H] CAN't SHOW AD", log);
            Assert.DoesNotContain(log, riga => riga.StartsWith("[ADS] interstitial"));
            Assert.False(HouseAd.gameObject.activeSelf);
        }

        [Fact]
        public void ConLaPubblicitaTolteNonSiChiedeLInterstitial()
        {
            // With noAds owned, neither an interstitial nor the house ad follows, even after 25
            // seconds.
            UnityPurchasingTestHooks.MarkOwned("noAds");
            GiocaEdEsci(25);

            Assert.True(AdManager.Instance.adRimossi);
            Assert.DoesNotContain(log, riga => riga.StartsWith("[ADS] interstitial"));
            Assert.False(HouseAd.gameObject.activeSelf);
        }

        [Fact]
        public void ConLaPubblicitaTolteUscendoDopoCinqueMinutiNonSiApreLaCasa()
        {
            UnityPurchasingTestHooks.MarkOwned("noAds");
            // 305 seconds is past five minutes, and with ads removed no house promotion is logged
            // either.
            GiocaEdEsci(305);

            Assert.Contains("[ADS][H] CAN't SHOW AD", log);
            Assert.DoesNotContain(log, riga => riga.StartsWith("[TemHouse]"));
            Assert.False(HouseAd.gameObject.activeSelf);
        }
    }
}
