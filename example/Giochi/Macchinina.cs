/*
 * Builds the Macchinina prefab: a ControllerMacchinine on the root, a dirt trigger in the middle,
 * four checkpoint triggers and four CPU waypoints around it, and two cars, each steered by its own
 * joystick. Macchina builds the joystick's knob, reach point and four direction points, then the
 * car and its trails. Only then does it add the components, wiring the car to the joystick, the
 * controller and two audio sources. Trigger adds a trigger collider sized as a box or, for
 * circles, by the vector's x. The controller's checkpoint count comes from the checkpoint array
 * length.
 */
using CalveNor.TalviDex.Macchinina;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Macchinina: una pista ad anello intorno allo sterrato ("Sterrato", al centro), i checkpoint "Checkpoint0" (il
        /// traguardo, in basso) .. "Checkpoint3" in senso antiorario, i waypoint della CPU agli angoli, le macchinine
        /// "MacchininaRosso" e "MacchininaBlu" prima del traguardo verso destra, e i joystick "JoystickRosso" (in basso) e
        /// "JoystickBlu" (in alto) con i punti "Nord", "Est", "Sud", "Ovest" (per esempio "EstRosso") dove portare il dito.
        /// </summary>
        private static GameObject Macchinina()
        {
            var radice = Frames.CreatePrefab("Macchinina");
            // A BoxCollider2D takes the whole vector as size, a CircleCollider2D only misure.x as
            // radius; any other collider type just becomes a trigger.
            T Trigger<T>(Transform oggetto, Vector2 misure) where T : Collider2D
            {
                var collider = oggetto.gameObject.AddComponent<T>();
                collider.isTrigger = true;
                if (collider is BoxCollider2D box) box.size = misure;
                if (collider is CircleCollider2D cerchio) cerchio.radius = misure.x;
                return collider;
            }
            // Created before the cars so each car can store it.
            var controller = radice.AddComponent<ControllerMacchinine>();
            Macchinina Macchina(Giocatore giocatore, float y, float yJoystick)
            {
                var joystick = Punto("Joystick" + giocatore, radice.transform, 0, yJoystick);
                var manopola = Oggetto("Manopola" + giocatore, joystick).transform;
                // The reach point is 1 unit right of the joystick centre; the direction points sit
                // 0.5 out along each axis.
                var distanzaMassima = Punto("DistanzaMassima" + giocatore, joystick, 1, 0);
                foreach (var (verso, x, yVerso) in new[] { ("Nord", 0, 1), ("Est", 1, 0), ("Sud", 0, -1), ("Ovest", -1, 0) })
                    Punto(verso + giocatore, joystick, x * 0.5f, yVerso * 0.5f);
                // Both cars start at x -1, turned -90 degrees so their up axis faces +x. Red at y
                // -2.55 and Blue at -3.25 both fall inside the finish box's y range of -3.6 to
                // -2.2, one on each side of its centre line.
                var corpo = Punto("Macchinina" + giocatore, radice.transform, -1f, y);
                corpo.rotation = Quaternion.Euler(0, 0, -90);
                var sciaDx = Oggetto("SciaDx", corpo).AddComponent<TrailRenderer>();
                var sciaSx = Oggetto("SciaSx", corpo).AddComponent<TrailRenderer>();
                // I componenti dopo la gerarchia, come in un prefab
                joystick.gameObject.AddComponent<CircleCollider2D>().radius = 0.6f;
                joystick.gameObject.AddComponent<Touchable>().giocatore = giocatore;
                var comandi = joystick.gameObject.AddComponent<Joystick>();
                comandi.giocatore = giocatore;
                comandi.manopola = manopola;
                comandi.distanzaMassima = distanzaMassima;
                comandi.modificatoreManopola = 2f;
                comandi.tempoRitorno = 1f;
                corpo.gameObject.AddComponent<SpriteRenderer>().sprite = Immagine(corpo.name);
                corpo.gameObject.AddComponent<CircleCollider2D>().radius = 0.2f;
                var rigid = corpo.gameObject.AddComponent<Rigidbody2D>();
                rigid.gravityScale = 0;
                rigid.drag = 1;
                var macchinina = corpo.gameObject.AddComponent<Macchinina>();
                macchinina.myRigid = rigid;
                macchinina.myTransform = corpo;
                macchinina.joystick = comandi;
                macchinina.giocatore = giocatore;
                macchinina.accelerazione = 3;
                macchinina.velocitaMassima = 3;
                macchinina.potenzaSterzo = 300;
                macchinina.sogliaEmissioneScia = 120;
                macchinina.modificatoreVolumeMotore = 0.3f;
                macchinina.lerpVolumeMotore = 5;
                macchinina.controllerMacchinine = controller;
                macchinina.sciaDx = sciaDx;
                macchinina.sciaSx = sciaSx;
                macchinina.motore = corpo.gameObject.AddComponent<AudioSource>();
                macchinina.motoreSterrato = corpo.gameObject.AddComponent<AudioSource>();
                return macchinina;
            }

            var sterrato = Punto("Sterrato", radice.transform, 0, 0);
            // Checkpoints go bottom, right, top, left; index 0 at the bottom is the finish line.
            var checkpoint = new[] { Punto("Checkpoint0", radice.transform, 0, -2.9f), Punto("Checkpoint1", radice.transform, 1.9f, 0),
                Punto("Checkpoint2", radice.transform, 0, 2.9f), Punto("Checkpoint3", radice.transform, -1.9f, 0) };
            // Waypoints sit on the four corners (±1.9, ±2.9), between the checkpoints.
            var waypoint = new[] { Punto("Waypoint0", radice.transform, 1.9f, -2.9f), Punto("Waypoint1", radice.transform, 1.9f, 2.9f),
                Punto("Waypoint2", radice.transform, -1.9f, 2.9f), Punto("Waypoint3", radice.transform, -1.9f, -2.9f) };
            controller.punteggioPerVincere = 3;
            controller.intervalloDifficoltaEasy = new Vector2(0.5f, 0.7f);
            controller.intervalloDifficoltaMedium = new Vector2(0.7f, 0.85f);
            controller.intervalloDifficoltaHard = new Vector2(0.85f, 1f);
            controller.differenzaDiPunteggioPerEstremiDifficolta = 1;
            controller.numeroCheckPoint = checkpoint.Length;
            controller.suonoGiroCompletato = Suono("giroCompletato");
            controller.macchininaRossa = Macchina(Giocatore.Rosso, -2.55f, -4.4f);
            controller.macchininaBlu = Macchina(Giocatore.Blu, -3.25f, 4.4f);
            // The dirt box spans x -1.2 to 1.2 and y -2.2 to 2.2; the track is the ring between it
            // and the checkpoint line at x ±1.9 and y ±2.9.
            Trigger<BoxCollider2D>(sterrato, new Vector2(2.4f, 4.4f));
            sterrato.gameObject.AddComponent<PistaMacchinine>().riduzioneVelocitaSuSterrato = 0.5f;
            for (int i = 0; i < checkpoint.Length; i++)
            {
                // Even indices (bottom, top) get a box 0.2 wide and 1.4 tall, odd ones (right,
                // left) 1.4 wide and 0.2 tall, so each box lies across the track at its spot.
                Trigger<BoxCollider2D>(checkpoint[i], i % 2 == 0 ? new Vector2(0.2f, 1.4f) : new Vector2(1.4f, 0.2f));
                // Each checkpoint keeps its array index as its number.
                checkpoint[i].gameObject.AddComponent<CheckpointMacchinina>().numeroCheckPoint = i;
            }
            foreach (var punto in waypoint)
            {
                // The radius is 0.5 from the vector's x; its y is ignored.
                Trigger<CircleCollider2D>(punto, new Vector2(0.5f, 0));
                punto.gameObject.AddComponent<WaypointMacchinina>();
            }
            return radice;
        }
    }
}
