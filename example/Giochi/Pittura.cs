/*
 * Builds the Pittura prefab and defines the two components that paint it. The builder adds the
 * controller and input to the root, makes both rollers with the local function Rullo (each rolls
 * with its joystick, trail and bomb prefab), then sets up the painting camera and the power-up.
 * Each rollers's trail is also stored in an array that Pennello reads every frame. Pennello and
 * the bomb's Macchia both call Dipingi. Dipingi converts a world point into pixels of the camera's
 * output texture and stamps a filled circle there.
 */
using CalveNor.TalviDex.Pittura;
using TMPro;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// Pittura: il pavimento (la "Tela", 5x7 al centro) visto dalla telecamera che dipinge, i rulli "RulloRosso" (in basso)
        /// e "RulloBlu" (in alto) con le loro scie, il "PowerUp" spento, i secondi, e i joystick "JoystickRosso" (in basso) e
        /// "JoystickBlu" (in alto) con i punti "Nord", "Est", "Sud", "Ovest" (per esempio "EstRosso") dove portare il dito.
        /// </summary>
        private static GameObject Pittura()
        {
            var radice = Frames.CreatePrefab("Pittura");
            var pittura = radice.AddComponent<ControllerPittura>();
            var input = radice.AddComponent<InputController>();
            var tela = Punto("Tela", radice.transform, 0, 0);
            var telecamera = Punto("TelecameraPittura", radice.transform, 0, 0);
            // The camera is moved back to z = -10, so objects at z = 0 lie in front of it.
            telecamera.localPosition = new Vector3(0, 0, -10);
            var powerUp = Punto("PowerUp", radice.transform, 0, 0);
            var scrittaSecondi = Punto("Secondi", radice.transform, 0, 0);
            // Indexed by (int)giocatore in Rullo. With two slots, the player values must cast to 0
            // and 1.
            var scie = new TrailRenderer[2];
            RulloPittura Rullo(Giocatore giocatore, Color colore, float y)
            {
                // The joystick sits beyond its roller, 2.15 times further from the centre. Red's
                // roller is at -2 and its joystick at -4.3; Blue's are at 2 and 4.3.
                var joystick = Punto("Joystick" + giocatore, radice.transform, 0, y * 2.15f);
                var manopola = Oggetto("Manopola" + giocatore, joystick).transform;
                // The maximum knob distance of 0.5 matches the joystick collider radius and the
                // offset of the direction points.
                var distanzaMassima = Punto("DistanzaMassima" + giocatore, joystick, 0.5f, 0);
                foreach (var (verso, x, yVerso) in new[] { ("Nord", 0, 1), ("Est", 1, 0), ("Sud", 0, -1), ("Ovest", -1, 0) })
                    Punto(verso + giocatore, joystick, x * 0.5f, yVerso * 0.5f);
                var corpo = Punto("Rullo" + giocatore, radice.transform, 0, y);
                var mesh = Oggetto("Mesh", corpo);
                var scia = Oggetto("Scia", corpo).AddComponent<TrailRenderer>();
                // The bomb splash is its own prefab, created with a Macchia component, which the
                // GetComponent call below relies on.
                var esplosione = Frames.CreatePrefab("Esplosione" + giocatore, typeof(Macchia));
                // I componenti dopo la gerarchia, come in un prefab
                joystick.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
                joystick.gameObject.AddComponent<Touchable>().giocatore = giocatore;
                var comandi = joystick.gameObject.AddComponent<Joystick>();
                comandi.giocatore = giocatore;
                comandi.manopola = manopola;
                comandi.distanzaMassima = distanzaMassima;
                comandi.modificatoreManopola = 1f;
                comandi.tempoRitorno = 1f;
                // Pennello paints with half the start width, a 0.4 radius, the same as the
                // roller's trigger radius.
                scia.startWidth = 0.8f;
                // The colour is set on the trail's material, and Pennello reads the paint colour
                // back from the same material.
                scia.material.color = colore;
                var macchia = esplosione.GetComponent<Macchia>();
                macchia.raggio = 1.2f;
                macchia.colore = colore;
                var rigid = corpo.gameObject.AddComponent<Rigidbody2D>();
                // The kinematic body is not pushed by the physics engine; its collider is only a
                // trigger.
                rigid.bodyType = RigidbodyType2D.Kinematic;
                var cerchio = corpo.gameObject.AddComponent<CircleCollider2D>();
                cerchio.radius = 0.4f;
                cerchio.isTrigger = true;
                var limita = corpo.gameObject.AddComponent<LimitaVelocita>();
                limita.velocitaMassima = 2.5f;
                var rullo = corpo.gameObject.AddComponent<RulloPittura>();
                rullo.giocatore.colore = giocatore;
                rullo.controller = pittura;
                rullo.myRigid = rigid;
                rullo.meshRullo = mesh.transform;
                rullo.meshTextureRullo = mesh.AddComponent<MeshRenderer>();
                rullo.spriteRullo = corpo.gameObject.AddComponent<SpriteRenderer>();
                // The sprite is looked up by the object's name, for example "RulloRosso".
                rullo.spriteRullo.sprite = Immagine(corpo.name);
                rullo.scriptLimitaVelocita = limita;
                rullo.trail = scia;
                rullo.durataVelocita = 3f;
                rullo.durataIngrandimento = 3f;
                rullo.scalaIngrandimento = 1.5f;
                rullo.scalaIngrandimentoTrail = 2f;
                rullo.velocitaDurantePowerUp = 250f;
                rullo.velocitaMassimaDurantePowerUp = 5f;
                rullo.esplosione = esplosione;
                scie[(int)giocatore] = scia;
                return rullo;
            }

            pittura.rulloRosso = Rullo(Giocatore.Rosso, Color.red, -2f).transform;
            pittura.rulloBlu = Rullo(Giocatore.Blu, Color.blue, 2f).transform;
            // Find works because Rullo named each joystick "Joystick" plus the player's enum name
            // and parented it directly under the root.
            input.joystickRosso = radice.transform.Find("JoystickRosso").GetComponent<Joystick>();
            input.joystickBlu = radice.transform.Find("JoystickBlu").GetComponent<Joystick>();
            var camera = telecamera.gameObject.AddComponent<Camera>();
            camera.orthographic = true;
            // An orthographic size of 3.5 shows 7 world units from top to bottom, against the
            // 70-pixel height set below. That makes Dipingi's scale 10 pixels per unit.
            camera.orthographicSize = 3.5f;
            var disegno = telecamera.gameObject.AddComponent<CameraDrawTexture>();
            disegno.telecameraCheDisegna = camera;
            disegno.materialeSuCuiDisegnare = tela.gameObject.AddComponent<MeshRenderer>().material;
            disegno.creaAtRuntime = true;
            disegno.width = 50;
            disegno.height = 70;
            // The control resolution uses the same 50 by 70 as the texture size.
            disegno.risoluzioneControlliPercentuale = new Vector2Int(50, 70);
            var pennello = telecamera.gameObject.AddComponent<Pennello>();
            pennello.tela = disegno;
            pennello.scie = scie;
            powerUp.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
            var oggettoPowerUp = powerUp.gameObject.AddComponent<PitturaPowerUp>();
            oggettoPowerUp.controller = pittura;
            oggettoPowerUp.spriteRenderer = powerUp.gameObject.AddComponent<SpriteRenderer>();
            oggettoPowerUp.spriteVelocita = Immagine("velocita");
            oggettoPowerUp.spriteIngrandimento = Immagine("ingrandimento");
            oggettoPowerUp.spriteBomba = Immagine("bomba");
            oggettoPowerUp.suonoCreato = Suono("creato");
            oggettoPowerUp.suonoVelocita = Suono("velocita");
            oggettoPowerUp.suonoIngrandimento = Suono("ingrandimento");
            oggettoPowerUp.suonoBomba = Suono("bomba");
            pittura.punteggioPerVincere = 100;
            pittura.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            pittura.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            pittura.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            pittura.differenzaDiPunteggioPerEstremiDifficolta = 20;
            pittura.durataPartita = 20f;
            pittura.limitiSogliaTempoPowerUp = new Vector2(2f, 4f);
            // Thirty percent chance each second.
            pittura.percentualePowerUpOgniSecondo = 30;
            pittura.coloreRosso = Color.red;
            pittura.coloreBlu = Color.blue;
            pittura.tolleranza = 0.1f;
            // The power-up area spans x from -2 to 2 and y from -3 to 3, which stays within the
            // ±3.5 vertical range the camera sees.
            pittura.boxPowerUp.tipoBox = Box.TipoBox.Coordinate;
            pittura.boxPowerUp.xMinima = -2f;
            pittura.boxPowerUp.xMassima = 2f;
            pittura.boxPowerUp.yMinima = -3f;
            pittura.boxPowerUp.yMassima = 3f;
            pittura.scriptCheDisegna = disegno;
            pittura.scrittaSecondi = scrittaSecondi.gameObject.AddComponent<TextMeshPro>();
            pittura.quadRenderTexture = tela;
            pittura.telecamera = camera;
            pittura.powerUp = oggettoPowerUp;
            pittura.inputController = input;
            return radice;
        }
    }

    /// <summary>
    /// Fa la parte della GPU di Unity: la telecamera della pittura vede le scie dei rulli e la render texture d'uscita della
    /// tela le tiene (è double buffered); qui ogni frame le scie si dipingono direttamente nella texture d'uscita.
    /// </summary>
    public class Pennello : MonoBehaviour
    {
        /// <summary>
        /// The painting source; its camera and output texture are read by Dipingi.
        /// </summary>
        public CameraDrawTexture tela;
        /// <summary>
        /// Filled by the builder with both rollers' trails, in player order.
        /// </summary>
        public TrailRenderer[] scie;

        /// <summary>
        /// LateUpdate runs after every Update, so each trail is painted at its final position for
        /// the frame.
        /// </summary>
        private void LateUpdate()
        {
            foreach (var scia in scie)
                if (scia.emitting) Dipingi(tela, scia.transform.position, scia.startWidth / 2, scia.material.color);
        }

        /// <summary>
        /// Un cerchio di colore sulla tela, dove la sua telecamera vede il centro dato
        /// </summary>
        public static void Dipingi(CameraDrawTexture tela, Vector3 centro, float raggio, Color colore)
        {
            var texture = tela.renderTextureOutput;
            // With no output texture yet, nothing is painted and the call simply returns.
            if (texture == null) return;
            var telecamera = tela.telecameraCheDisegna;
            // Viewport coordinates run from 0 to 1 across the camera's view, so multiplying by the
            // texture size gives pixel coordinates.
            var punto = telecamera.WorldToViewportPoint(centro);
            // The radius is scaled by the view height. For example, with the builder's values
            // (size 3.5, height 70), raggio 0.4 gives r = 0.4 / 7 · 70 = 4 pixels, and the world
            // origin maps to x = 25, y = 35 on a 50 by 70 texture.
            float x = punto.x * texture.width, y = punto.y * texture.height, r = raggio / (2 * telecamera.orthographicSize) * texture.height;
            // Walks the square that bounds the circle and keeps pixels whose centre (i + 0.5, j +
            // 0.5) lies within r. For x = 25 and r = 4, i runs from 21 to 29; pixel 21 has its
            // centre 3.5 from x.
            for (int i = Mathf.FloorToInt(x - r); i <= x + r; i++)
                for (int j = Mathf.FloorToInt(y - r); j <= y + r; j++)
                    if (new Vector2(i + 0.5f - x, j + 0.5f - y).sqrMagnitude <= r * r) texture.SetPixel(i, j, colore);
        }
    }

    /// <summary>
    /// La macchia di colore dell'esplosione di una bomba: la telecamera della pittura la vede un attimo e la tela la tiene.
    /// </summary>
    public class Macchia : MonoBehaviour
    {
        /// <summary>
        /// Set by Rullo to 1.2, which gives a 12-pixel circle with the builder's camera and
        /// texture.
        /// </summary>
        public float raggio;
        public Color colore;

        private void Start()
        {
            // Paints once at its spawn point on the first CameraDrawTexture found, then removes
            // itself, so each splash is a single stamp.
            Pennello.Dipingi(FindObjectOfType<CameraDrawTexture>(), transform.position, raggio, colore);
            Destroy(gameObject);
        }
    }
}
