/*
 * Builds the Pinball prefab from local helpers. Pezzo places a child of the root at a position and
 * angle, and Area adds a 2D collider as either solid or trigger. Braccio builds one flipper with
 * its touch trigger, and Pulsante builds one canvas button with its own ball image. Walls close
 * the left, right and top, while the bottom is the Porta trigger. The ball's Rigidbody2D is shared
 * by the controller and the bumper, and the controller receives both flippers, both buttons, both
 * limits and the bumper, which starts inactive.
 */
using CalveNor.TalviDex.Pinball;
using UnityEngine;
using UnityEngine.UI;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Pinball: il tavolo tra i muri, la "Pallina" che parte in alto a destra (oltre "LimitePorta") e cade; in fondo il
        /// braccio del Rosso a sinistra e quello del Blu a destra, ognuno col suo trigger ("TriggerRosso", "TriggerBlu")
        /// che lancia la pallina, e sotto la linea di "Porta", divisa in due lati da "LimiteCPU"; il "Bumper" in mezzo.
        /// I pulsanti dei giocatori "J1" (Rosso, in basso a sinistra) e "J2" (Blu, in basso a destra) nel canvas.
        /// </summary>
        private static GameObject Pinball()
        {
            var radice = Frames.CreatePrefab("Pinball");
            GameObject Pezzo(string nome, float x, float y, float angolo = 0)
            {
                var pezzo = Oggetto(nome, radice.transform);
                pezzo.transform.localPosition = new Vector3(x, y, 0);
                pezzo.transform.localEulerAngles = new Vector3(0, 0, angolo);
                return pezzo;
            }
            T Area<T>(GameObject pezzo, bool trigger) where T : Collider2D
            {
                var area = pezzo.AddComponent<T>();
                area.isTrigger = trigger;
                return area;
            }
            // Walls are one unit thick and centred at x ±3 and y 5, so the inner play space runs
            // from x -2.5 to 2.5 and up to y 4.5.
            foreach (var (nome, x, y, larghezza, altezza) in new[] { ("MuroSinistro", -3f, 0f, 1f, 12f), ("MuroDestro", 3f, 0f, 1f, 12f), ("MuroAlto", 0f, 5f, 7f, 1f) })
                Area<BoxCollider2D>(Pezzo(nome, x, y), false).size = new Vector2(larghezza, altezza);
            // No wall closes the bottom: Porta is a 6 by 0.4 trigger at y -4.8, tagged Porta,
            // spanning the space between the side walls.
            var porta = Pezzo("Porta", 0, -4.8f);
            porta.tag = "Porta";
            Area<BoxCollider2D>(porta, true).size = new Vector2(6, 0.4f);

            var pinball = radice.AddComponent<ControllerPinball>();
            pinball.punteggioPerVincere = 3;
            pinball.sogliaTimerBumper = 5;
            pinball.limitePorta = Pezzo("LimitePorta", 0.5f, 3.5f).transform;
            pinball.limiteCPU = Pezzo("LimiteCPU", 0, -4.5f).transform;
            pinball.ombraPallina = Oggetto("Ombra", radice.transform, typeof(SpriteRenderer)).transform;
            // The ball starts at (1, 4), right of LimitePorta's x 0.5 and above its y 3.5. A
            // gravity scale of 0.3 gives it 30 percent of normal gravity.
            var pallina = Pezzo("Pallina", 1, 4);
            pallina.AddComponent<SpriteRenderer>().sprite = Immagine("pallina");
            Area<CircleCollider2D>(pallina, false).radius = 0.25f;
            pinball.pallina = pallina.AddComponent<Rigidbody2D>();
            pinball.pallina.gravityScale = 0.3f;
            pallina.AddComponent<PallaPinball>().controllerLivello = pinball;

            // x is -1 for Red and 1 for Blue, which mirrors everything: Red's arm sits at x -2.3
            // with its trigger at -1.25 turned -30 degrees, and Blue's at 2.3 and 1.25 turned 30.
            // flip is set only on Blue's right-hand arm.
            BraccioPinball Braccio(string colore, float x, bool flip)
            {
                var braccio = Pezzo("Braccio" + colore, x * 2.3f, -3.5f).AddComponent<BraccioPinball>();
                braccio.vincolo = braccio.gameObject.AddComponent<HingeJoint2D>();
                var trigger = Pezzo("Trigger" + colore, x * 1.25f, -3.5f, 30 * x);
                Area<BoxCollider2D>(trigger, true).size = new Vector2(2.5f, 1);
                braccio.trigger = trigger.AddComponent<Touchable>();
                braccio.potenzaSalita = 9;
                braccio.potenzaDiscesa = 2;
                braccio.flip = flip;
                braccio.suono = Suono("braccio");
                return braccio;
            }
            pinball.bracciPinball = new[] { Braccio("Rosso", -1, false), Braccio("Blu", 1, true) };

            pinball.bumper = Pezzo("Bumper", 0, 1.5f);
            var bumper = pinball.bumper.AddComponent<BumperPinball>();
            Area<CircleCollider2D>(pinball.bumper, true).radius = 0.5f;
            bumper.meshBumper = Oggetto("MeshBumper", pinball.bumper.transform, typeof(SpriteRenderer)).transform;
            bumper.potenzaBumper = 6;
            // The bumper gets the same Rigidbody2D reference the controller holds.
            bumper.pallina = pinball.pallina;
            bumper.sogliaTimerVita = 3;
            bumper.suonoBumper = Suono("bumper");
            // The bumper object is switched off once fully set up, so it starts hidden.
            pinball.bumper.SetActive(false);

            pinball.canvas = Canvas("UIPinball", radice.transform);
            GiocatorePinball Pulsante(string nome, int id, float x)
            {
                var pulsante = OggettoUI(nome, pinball.canvas.transform, typeof(Image)).AddComponent<GiocatorePinball>();
                ((RectTransform)pulsante.transform).anchoredPosition = new Vector2(x, -800);
                ((RectTransform)pulsante.transform).sizeDelta = new Vector2(400, 250);
                pulsante.id = id;
                pulsante.controllerLivello = pinball;
                // Each button's Pallina image is a separate child of the canvas, not of the
                // button, so it is positioned independently.
                pulsante.pallina = (RectTransform)OggettoUI("Pallina" + nome, pinball.canvas.transform, typeof(Image)).transform;
                pulsante.spriteNormale = Immagine("pulsante");
                pulsante.spritePremuto = Immagine("pulsantePremuto");
                return pulsante;
            }
            // J1 carries id 1 and sits at x -300, J2 id 2 at x 300, both 800 below the anchor and
            // 400 by 250 in size.
            pinball.J1 = Pulsante("J1", 1, -300);
            pinball.J2 = Pulsante("J2", 2, 300);
            return radice;
        }
    }
}
