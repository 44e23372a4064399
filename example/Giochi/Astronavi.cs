/*
 * Builds the spaceship duel prefab: two ships, each with its own touch joystick on the screen
 * edge, a star and a black hole at the centre, and marker objects for the field limits and for the
 * box where the star and black hole appear. Local functions capture the root, so every marker is a
 * direct child of it and placed by local position. Nave builds the object tree of one player
 * before adding components, and the ships are made before the ControllerAstronavi that receives
 * them in a two-element array and in the per-colour fields. The black hole is switched off last.
 */
using CalveNor.TalviDex.Astronavi;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Astronavi: le navi "AstronaveRosso" (in basso) e "AstronaveBlu" (in alto) con i loro joystick "JoystickRosso" e
        /// "JoystickBlu" sul bordo dello schermo, la "Stella" al centro, il "BucoNero" spento, i limiti del campo e il box
        /// dove compaiono stella e buco nero.
        /// </summary>
        private static GameObject Astronavi()
        {
            var radice = Frames.CreatePrefab("Astronavi");
            // Local function that captures radice, unlike the static helpers in the other
            // builders.
            Transform Punto(string nome, float x, float y)
            {
                var punto = Oggetto(nome, radice.transform).transform;
                punto.localPosition = new Vector3(x, y, 0);
                return punto;
            }
            // Loads the sprite by the object's own name, so "Stella" and "BucoNero" need images
            // with those names.
            CircleCollider2D Cerchio(Transform oggetto, float raggio, bool trigger = true)
            {
                oggetto.gameObject.AddComponent<SpriteRenderer>().sprite = Immagine(oggetto.name);
                var cerchio = oggetto.gameObject.AddComponent<CircleCollider2D>();
                cerchio.radius = raggio;
                cerchio.isTrigger = trigger;
                return cerchio;
            }
            Astronave Nave(Giocatore giocatore, float y)
            {
                // The joystick sits 1.7 times farther out than its ship; for Red, y = -2.5 gives
                // the joystick at -4.25 and the ship at -2.5.
                var joystick = Punto("Joystick" + giocatore, 0, y * 1.7f);
                var manopola = Oggetto("Manopola" + giocatore, joystick).transform;
                var distanzaMassima = Oggetto("DistanzaMassima" + giocatore, joystick).transform;
                // The maximum-distance marker is 0.5 units to the right of the joystick centre,
                // its child.
                distanzaMassima.localPosition = new Vector3(0.5f, 0, 0);
                var nave = Punto("Astronave" + giocatore, 0, y);
                var freccia = Oggetto("Freccia" + giocatore, nave);
                // I componenti dopo la gerarchia, come in un prefab
                Cerchio(joystick, 0.6f, false);
                joystick.gameObject.AddComponent<Touchable>().giocatore = giocatore;
                var comandi = joystick.gameObject.AddComponent<Joystick>();
                comandi.giocatore = giocatore;
                comandi.manopola = manopola;
                comandi.distanzaMassima = distanzaMassima;
                comandi.modificatoreManopola = 1f;
                comandi.tempoRitorno = 0.2f;
                Cerchio(nave, 0.3f);
                nave.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                // The arrow name carries the player suffix, so its sprite is loaded by the fixed
                // name "Freccia" rather than through Cerchio.
                freccia.AddComponent<SpriteRenderer>().sprite = Immagine("Freccia");
                freccia.SetActive(false);
                var astronave = nave.gameObject.AddComponent<Astronave>();
                astronave.giocatore = giocatore;
                astronave.joystick = comandi;
                astronave.frecciaGrafica = freccia;
                return astronave;
            }

            // Red at y = -2.5, Blue at 2.5, mirrored around the centre.
            var rosso = Nave(Giocatore.Rosso, -2.5f);
            var blu = Nave(Giocatore.Blu, 2.5f);
            // Star and black hole both start at the centre of the field.
            var stella = Punto("Stella", 0, 0);
            var bucoNero = Punto("BucoNero", 0, 0);
            Cerchio(stella, 0.3f);
            Cerchio(bucoNero, 0.5f);
            var astronavi = radice.AddComponent<ControllerAstronavi>();
            astronavi.punteggioPerVincere = 3;
            astronavi.giocatori = new[] { rosso, blu };
            astronavi.astronaveRosso = rosso;
            astronavi.astronaveBlu = blu;
            // The field limits span x from -2.5 to 2.5 and y from -3.4 to 3.4.
            astronavi.limiteAltoDx = Punto("LimiteAltoDx", 2.5f, 3.4f);
            astronavi.limiteBassoSx = Punto("LimiteBassoSx", -2.5f, -3.4f);
            // The box corners span -1.5 to 1.5 on both axes, inside the field limits.
            astronavi.limiteBox1 = Punto("LimiteBox1", -1.5f, -1.5f);
            astronavi.limiteBox2 = Punto("LimiteBox2", 1.5f, 1.5f);
            astronavi.stella = stella.gameObject;
            astronavi.sogliaStella = 4f;
            astronavi.velocitaEntrata = 0.05f;
            astronavi.velocitaUscita = 0.2f;
            astronavi.bucoNero = bucoNero.gameObject;
            // The black hole sound is an AudioSource on its own object, while the star sounds come
            // from Suono.
            astronavi.suonoBucoNero = bucoNero.gameObject.AddComponent<AudioSource>();
            astronavi.sogliaBucoNero = 6f;
            astronavi.tempoRimaneBucoNero = 2f;
            astronavi.suonoStella = Suono("stella");
            astronavi.suonoStellaCreata = Suono("stellaCreata");
            // Switched off after its components are added, so the black hole starts hidden.
            bucoNero.gameObject.SetActive(false);
            return radice;
        }
    }
}
