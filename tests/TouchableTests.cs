/*
 * Builds bare objects with a 2D collider and Touchable in front of a new camera, then feeds taps,
 * presses or raw touches. It checks which OnPress, OnRelease and OnTap messages arrive and how
 * Joystick follows a finger. One Frames.Step runs after setup and before any input.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TouchableTests : Mondo
    {
        /// <summary>
        /// Counts each message. The handlers are private and never called here, so they can only be
        /// reached by name.
        /// </summary>
        private class Ascoltatore : MonoBehaviour
        {
            public int pressioni, rilasci, tap;
            private void OnPress(Tocco tocco) => pressioni++;
            private void OnRelease(Tocco tocco) => rilasci++;
            private void OnTap(Tocco tocco) => tap++;
        }

        private static Ascoltatore Bersaglio(string nome, Vector3 posizione)
        {
            // The collider and Touchable are added when the object is created, and the listener is
            // added last.
            var oggetto = new GameObject(nome, typeof(BoxCollider2D), typeof(Touchable));
            oggetto.transform.position = posizione;
            return oggetto.AddComponent<Ascoltatore>();
        }

        [Fact]
        public void UnTapSulColliderArrivaAgliScriptDellOggetto()
        {
            Scene.CreaTelecamera();
            var bersaglio = Bersaglio("Bersaglio", new Vector3(1, 2, 0));
            // A second target elsewhere checks that input reaches only the object that was hit.
            var altro = Bersaglio("Altro", new Vector3(-2, -3, 0));
            Frames.Step();

            Passi.Tap(bersaglio.gameObject);

            Assert.Equal((1, 1, 1), (bersaglio.pressioni, bersaglio.rilasci, bersaglio.tap));
            Assert.Equal((0, 0, 0), (altro.pressioni, altro.rilasci, altro.tap));
        }

        [Fact]
        public void UnaPressioneLungaSiRilasciaSenzaTap()
        {
            Scene.CreaTelecamera();
            var bersaglio = Bersaglio("Bersaglio", Vector3.zero);
            Frames.Step();

            // Held for a second before release, the press gives one press and one release but no
            // tap.
            Passi.Premi(bersaglio.gameObject);
            Frames.Run(1f);
            Passi.Rilascia();

            Assert.Equal((1, 1, 0), (bersaglio.pressioni, bersaglio.rilasci, bersaglio.tap));
        }

        [Fact]
        public void IlJoystickSegueIlDitoFinoAlBordoETornaAlCentro()
        {
            var telecamera = Scene.CreaTelecamera();
            var oggetto = new GameObject("Joystick", typeof(CircleCollider2D), typeof(Touchable));
            // Limite sits one unit out, inside the 1.5 collider. Half that distance gives 0.5, and
            // a finger at x 3 is clamped to 1. With tempoRitorno 0.2, the stick is centred again
            // within 0.3 s of release.
            oggetto.GetComponent<CircleCollider2D>().radius = 1.5f;
            var manopola = new GameObject("Manopola");
            var limite = new GameObject("Limite");
            manopola.transform.SetParent(oggetto.transform, false);
            limite.transform.SetParent(oggetto.transform, false);
            limite.transform.localPosition = new Vector3(1, 0, 0);
            var joystick = oggetto.AddComponent<Joystick>();
            joystick.manopola = manopola.transform;
            joystick.distanzaMassima = limite.transform;
            joystick.modificatoreManopola = 1;
            joystick.tempoRitorno = 0.2f;
            Frames.Step();

            Input.SetTouch(0, telecamera.WorldToScreenPoint(Vector3.zero), TouchPhase.Began);
            Frames.Step();
            Input.SetTouch(0, telecamera.WorldToScreenPoint(new Vector3(0, 0.5f, 0)), TouchPhase.Moved);
            Frames.Step();
            Assert.Equal(0.5f, joystick.direzione.y, 3);
            Input.SetTouch(0, telecamera.WorldToScreenPoint(new Vector3(3, 0, 0)), TouchPhase.Moved);
            Frames.Step();
            Assert.Equal(1f, joystick.direzione.x, 3);

            Input.SetTouch(0, telecamera.WorldToScreenPoint(new Vector3(3, 0, 0)), TouchPhase.Ended);
            Frames.Run(0.3f);
            Assert.Equal(0f, joystick.direzione.magnitude, 3);
        }
    }
}
