/*
 * Builds the app-rating menus under the given UI: the "do you like the app" question, the
 * five-star vote, the older rating prompt and the feedback form. Each button is wired to its
 * menu's method, and each menu is handed to ControllerMenu so it can open it.
 */
using CalveNor.TalviDex.Menus;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Scene
    {
        /// <summary>
        /// I menu della valutazione dell'app, nascosti finché il menu non li apre: "ti piace l'app?" (Piace, NonPiace),
        /// le stelle del voto (Stella1..Stella5), la richiesta vecchia (Vota, PiuTardi, NonMiPiace) e il feedback
        /// (InviaFeedback, ChiudiFeedback)
        /// </summary>
        private static void CostruisciMenuValutazione(ControllerMenu menu, Transform ui)
        {
            var enjoy = OggettoUI("MenuEnjoyApp", ui).AddComponent<MenuEnjoyApp>();
            Bottone("Piace", enjoy.transform, enjoy.YesPressed);
            Bottone("NonPiace", enjoy.transform, enjoy.NoPressed);
            menu.menuEnjoyApp = enjoy;

            var stelle = OggettoUI("MenuRateAppV4", ui).AddComponent<MenuRateAppV4>();
            stelle.stars = new GameObject[5];
            for (int i = 1; i <= 5; i++)
            {
                // The for-loop variable is shared across iterations, so a lambda capturing i would
                // see 6 after the loop. This copy gives each star its own value.
                int numero = i;
                var bottone = Bottone("Stella" + numero, stelle.transform, () => stelle.StarPressed(numero));
                // Star 1 fills index 0. Each slot holds the "Piena" child of that star's button.
                stelle.stars[numero - 1] = OggettoUI("Piena", bottone.transform);
            }
            menu.menuRateAppV4 = stelle;

            var vecchio = OggettoUI("MenuRateApp", ui).AddComponent<MenuRateApp>();
            Bottone("Vota", vecchio.transform, vecchio.YesPressed);
            Bottone("PiuTardi", vecchio.transform, vecchio.LaterPressed);
            Bottone("NonMiPiace", vecchio.transform, vecchio.DislikePressed);
            menu.menuRateApp = vecchio;

            var feedback = OggettoUI("MenuDislikeFeedback", ui).AddComponent<MenuDislikeFeedback>();
            Bottone("InviaFeedback", feedback.transform, feedback.SendPressed);
            Bottone("ChiudiFeedback", feedback.transform, feedback.ClosePressed);
            menu.menuDislikeFeedback = feedback;

            // All four menus start hidden.
            foreach (var oggetto in new MenuInterfaccia[] { enjoy, stelle, vecchio, feedback }) oggetto.gameObject.SetActive(false);
        }
    }
}
