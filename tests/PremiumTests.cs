/*
 * Checks how premium games and the ad-removal purchase appear in the menu. The store never takes
 * payment, and UnityPurchasingTestHooks.MarkOwned is the only way a product becomes owned. Each
 * test clears the store statics and adds "Pool" to the premium list before the app starts.
 * Teardown removes both the premium entry and any owned product, so later tests see neither.
 */
using System;
using Host;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// I giochi premium e l'acquisto che toglie la pubblicità: lo store non è pagato, solo il test può segnare il prodotto come posseduto
    /// </summary>
    public class PremiumTests : Mondo, IDisposable
    {
        /// <summary>
        /// Clearing both statics makes the next Programma.Avvia connect the store again, as on a
        /// fresh launch.
        /// </summary>
        public PremiumTests()
        {
            // Un nuovo avvio dell'app: lo store si collega di nuovo
            IAPManager.controllerStore = null;
            IAPManager.controllerProvider = null;
            Scene.GiochiPremium.Add("Pool");
        }

        void IDisposable.Dispose()
        {
            // The premium list and the owned products are shared between tests, so they are
            // emptied before the next test runs.
            Scene.GiochiPremium.Clear();
            UnityPurchasingTestHooks.ClearOwned();
            // The inherited world teardown runs last, after the purchase state is cleared.
            Dispose();
        }

        /// <summary>
        /// A game counts as locked when its button is not interactable.
        /// </summary>
        private static bool Bloccato(string titolo) => !Passi.Trova(titolo).GetComponent<Button>().interactable;

        /// <summary>
        /// The premium badge is the first child of the game's button object.
        /// </summary>
        private static bool Badge(string titolo) => Passi.Trova(titolo).transform.GetChild(0).gameObject.activeSelf;

        [Fact]
        public void IlGiocoPremiumRestaBloccatoSeLAcquistoNonEPagato()
        {
            Programma.Avvia();

            Assert.True(Bloccato("Pool"));
            Assert.True(Badge("Pool"));
            Assert.False(Bloccato("Tris"));
            Assert.False(Badge("Tris"));
            Passi.Tap(Passi.Trova("Pool"));
            // Tapping a locked game selects nothing.
            Assert.Null(Controller.Instance.giocoSelezionato);

            // Both ad-removal buttons start a purchase that is never paid, so every flag checked
            // below stays false.
            Passi.Tap(Passi.Trova("RimuoviAds"));
            Frames.Run(1f);
            Passi.Tap(Passi.Trova("RimuoviAdsBarra"));
            Frames.Run(1f);

            Assert.False(Controller.Instance.removeAds);
            Assert.False(AdManager.Instance.adRimossi);
            Assert.False(PurchaseController.Instance.isPremium);
            Assert.True(Controller.Instance.pulsanteRimuoviAd.activeSelf);
            Passi.Tap(Passi.Trova("Pool"));
            Assert.Null(Controller.Instance.giocoSelezionato);
            Assert.True(Bloccato("Pool"));
            Assert.True(Badge("Pool"));
        }

        [Fact]
        public void LAcquistoPagatoTogliePubblicitaEBadgeAllAvvio()
        {
            // Marking the product as owned before launch lets the startup check find it and unlock
            // everything at once.
            UnityPurchasingTestHooks.MarkOwned("noAds");
            Programma.Avvia();
            Frames.Run(1f);

            Assert.True(Controller.Instance.removeAds);
            Assert.True(AdManager.Instance.adRimossi);
            Assert.True(PurchaseController.Instance.isPremium);
            Assert.False(Controller.Instance.pulsanteRimuoviAd.activeSelf);
            Assert.True(Controller.Instance.pulsanteGrazieDellAcquisto.activeSelf);
            Assert.False(Badge("Pool"));
        }
    }
}
