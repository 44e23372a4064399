/*
 * Moves the assigned camera to the stored position of a named profile with a LeanTween move
 * lasting durata seconds. SwitchTo records the profile index before checking the camera, so
 * ActiveProfile follows the choice even when no camera is set; SwitchType always goes to
 * "MenuView".
 */
using System;
using UnityEngine;

namespace Eclissi.Shared.CameraLooking
{
    /// <summary>
    /// Porta la camera da un profilo all'altro (la vista del menu "MenuView", la vista del gioco).
    /// </summary>
    public class Controller : MonoBehaviour
    {
        public enum CameraSwitchType
        {
            SmoothEaseInOut,
            TemEaseOutIn
        }

        [Serializable]
        public class Profile
        {
            public string name;
            public Vector3 posizione;
        }

        public Camera cameraControllata;
        public Profile[] profiles = { new Profile { name = "MenuView" }, new Profile { name = "GameView" } };
        public float durata = 0.5f;
        [SerializeField, ReadOnly] private int profiloAttivo;

        public Profile ActiveProfile
        {
            get
            {
                return profiles[profiloAttivo];
            }
        }

        /// <summary>
        /// Torna alla vista del menu con l'animazione scelta
        /// </summary>
        public void SwitchType(CameraSwitchType tipo)
        {
            SwitchTo("MenuView", tipo);
        }

        public void SwitchTo(string nomeProfilo, CameraSwitchType tipo)
        {
            // nomeProfilo must match a profile name; if two profiles share a name, the first one
            // wins.
            profiloAttivo = Array.FindIndex(profiles, p => p.name == nomeProfilo);

            if (cameraControllata == null) return;

            // Cancelling first stops an earlier switch still in progress from fighting the new
            // move.
            LeanTween.cancel(cameraControllata.gameObject);
            var tween = LeanTween.move(cameraControllata.gameObject, ActiveProfile.posizione, durata);
            // Only SmoothEaseInOut gets the sine ease; TemEaseOutIn and any other value get a
            // quadratic ease-out.
            if (tipo == CameraSwitchType.SmoothEaseInOut) tween.setEase(LeanTweenType.easeInOutSine);
            else tween.setEaseOutQuad();
        }
    }
}
