using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// I costruttori delle scene: creano in codice gli oggetti, i componenti e i valori dei campi che gli script usano.
    /// Sono registrati presso SceneManager con il nome della scena; i test usano gli stessi.
    /// </summary>
    public static partial class Scene
    {
        public const string Loader = "Loader";

        public static void Registra()
        {
            SceneManager.RegisterBuilder(Loader, CostruisciLoader);
        }

        private static void CostruisciLoader()
        {
            CreaTelecamera();
            new GameObject("EventSystem", typeof(EventSystem));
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
