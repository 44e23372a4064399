using CalveNor.Shared.Loader;
using CalveNor.TalviDex.Loader;
using CalveNor.TalviDex.Views;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using static Host.Costruttore;

namespace Host
{
    /// <summary>
    /// I costruttori delle scene: creano in codice gli oggetti, i componenti e i valori dei campi che gli script usano.
    /// Sono registrati presso SceneManager con il nome della scena; i test usano gli stessi.
    /// </summary>
    public static partial class Scene
    {
        public const string Loader = "Loader";
        public const string Gioco = "Gioco";

        public static void Registra()
        {
            SceneManager.RegisterBuilder(Loader, CostruisciLoader);
            SceneManager.RegisterBuilder(Gioco, CostruisciGioco);
        }

        /// <summary>
        /// La prima scena: telecamera, EventSystem, il caricatore delle scene e la vista del caricamento
        /// (che chiede il consenso, avvia tracking e pubblicità e poi carica "Gioco")
        /// </summary>
        private static void CostruisciLoader()
        {
            CreaTelecamera();
            Oggetto("EventSystem", null, typeof(EventSystem));

            var sceneLoader = Oggetto("SceneLoader", null, typeof(Canvas)).AddComponent<TalviDexSceneLoader>();
            Imposta(sceneLoader, "autoLoad", true);

            var vista = Oggetto("LoaderView", null, typeof(LoaderCover));
            var copertura = OggettoUI("Cover", vista.transform, typeof(CanvasGroup), typeof(Transizione));
            var loaderView = vista.AddComponent<TalviDexLoaderView>();
            Imposta(loaderView, "loaderCover", copertura);
            Imposta(loaderView, "loaderCoverCanvasGroup", copertura.GetComponent<CanvasGroup>());
            Imposta(loaderView, "fadeDuration", 0.3f);
            CostruisciWebView(loaderView);

            Oggetto("PrimissimaScena", null, typeof(PrimissimaScena));

            // Le notifiche locali: alle 19, e ogni 5 ore dopo, una per testo
            var notifiche = Oggetto("Notifiche").AddComponent<NotificationsView>();
            notifiche.notifications = new[] { "Sfida un amico!", "Chi vince stasera? Gioca una partita!" }.Select(testo =>
            {
                var stringa = ScriptableObject.CreateInstance<StringaTradotta>();
                stringa.listaTraduzioni = new[] { new Traduzione { testo = testo } };
                return stringa;
            }).ToArray();
        }

        /// <summary>
        /// La telecamera principale, ortografica, al centro del mondo
        /// </summary>
        public static Camera CreaTelecamera()
        {
            var oggetto = new GameObject("Main Camera") { tag = "MainCamera" };
            oggetto.transform.position = new Vector3(0, 0, -10);
            var telecamera = oggetto.AddComponent<Camera>();
            telecamera.orthographic = true;
            telecamera.orthographicSize = 5;
            return telecamera;
        }
    }
}
