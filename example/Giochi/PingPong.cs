/*
 * Builds the PingPong prefab in 3D: a top-down camera component, the controller, collider boxes
 * for the two table halves and the floor, the ball with its shadow and Bézier points, and the two
 * paddles. The local helpers are declared after the return. Punto makes a named child of the root
 * at a 3D position, Campo a tagged box collider, and Racchetta a touchable paddle wired to the
 * controller and the ball. The ball is built before the paddles because the paddles and the ball
 * refer to each other.
 */
using CalveNor.TalviDex.PingPong;
using UnityEngine;
using static Host.Costruttore;
using LatoPingPong = CalveNor.TalviDex.PingPong.Giocatore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// PingPong, visto dall'alto (y è l'altezza): il tavolo lungo z tra -64 e 64 ("CampoSud" e "CampoNord", il piano a y 0),
        /// il "Pavimento" a y -20, la "Pallina" con la sua "Ombra"; le racchette toccabili "RacchettaRossa" (sud, in basso) e
        /// "RacchettaBlu" (nord, in alto) ai loro posti di servizio "ServizioSud" e "ServizioNord" (x 0, z ∓72), con due punti
        /// di lato per mancare la pallina ("FuoriRosso", "FuoriBlu"); i vincoli della CPU sulla linea del nord.
        /// </summary>
        private static GameObject PingPong()
        {
            var radice = Frames.CreatePrefab("PingPong");
            // TelecameraDallAlto takes over the main camera while it is enabled and puts it back
            // on disable.
            radice.AddComponent<TelecameraDallAlto>();
            var pingPong = radice.AddComponent<ControllerPingPong>();
            pingPong.punteggioPerVincere = 3;
            pingPong.intervalloDifficoltaEasy = new Vector2(0f, 0.3f);
            pingPong.intervalloDifficoltaMedium = new Vector2(0.3f, 0.7f);
            pingPong.intervalloDifficoltaHard = new Vector2(0.7f, 1f);
            pingPong.differenzaDiPunteggioPerEstremiDifficolta = 2;
            pingPong.parametriCampo = new ControllerPingPong.ParametriCampo { xCampo = 45, zMinimaRacchetta = 80, zoneSpin = new Vector2(20, 60) };
            // Every Punto call in this method goes to the local three-coordinate Punto below,
            // which parents to radice.
            pingPong.vincoloSX = Punto("VincoloSX", -40, 0, 72);
            pingPong.vincoloDX = Punto("VincoloDX", 40, 0, 72);
            // FuoriRosso and FuoriBlu sit 30 units to the side on each serving line: z -72 for Red
            // and 72 for Blue.
            Punto("FuoriRosso", 30, 0, -72);
            Punto("FuoriBlu", 30, 0, 72);
            // Boxes are centred at y -1 with height 2, so their top is the table plane y 0. The
            // north box spans z 0..64 and the south box -64..0.
            Campo("CampoNord", new Vector3(0, -1, 32), new Vector3(72, 2, 64));
            Campo("CampoSud", new Vector3(0, -1, -32), new Vector3(72, 2, 64));
            // Campo tags any name other than CampoNord as CAMPO_SUD, so the floor's tag is
            // overwritten here. The floor box tops out at y -20, matching coordinataPavimento.
            Campo("Pavimento", new Vector3(0, -21, 0), new Vector3(400, 2, 400)).tag = "PAVIMENTO";

            // y 0.1 keeps the ball just above the table plane.
            var pallina = Punto("Pallina", 0, 0.1f, 0).gameObject.AddComponent<Pallina>();
            pallina.trailRenderer = pallina.gameObject.AddComponent<TrailRenderer>();
            pallina.spriteBordo = Oggetto("Bordo", pallina.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            pallina.spriteInterno = Oggetto("Interno", pallina.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            pallina.controller = pingPong;
            pallina.suoniPallina = new[] { Suono("pallina") };
            pallina.raggioPallina = 1.2f;
            pallina.modificatoreSpin = 10;
            pallina.modificatorePotenza = 1;
            pallina.coefficienteRimbalzo = 1;
            pallina.altezzaArco = 15;
            pallina.curvaAnimazione = AnimationCurve.Linear(0, 0, 1, 1);
            pallina.coordinataPavimento = -20;
            pallina.layerMaskCollisori = Physics.AllLayers;
            pallina.puntoCentraleCampoNord = Punto("CentroNord", 0, 0, 32);
            pallina.puntoCentraleCampoSud = Punto("CentroSud", 0, 0, -32);
            pallina.posizioneServizioNord = Punto("ServizioNord", 0, 0, 72);
            pallina.posizioneServizioSud = Punto("ServizioSud", 0, 0, -72);
            pallina.bezierPuntoIniziale = Punto("BezierInizio", 0, 10, 32);
            pallina.bezierManigliaPuntoIniziale = Punto("BezierManigliaInizio", 0, 30, 10);
            pallina.bezierManigliaPuntoFinale = Punto("BezierManigliaFine", 0, 30, -10);
            var ombra = Oggetto("Ombra", radice.transform).AddComponent<OmbraPallina>();
            ombra.target = pallina.transform;
            ombra.riduzioneScala = 0.01f;
            // Racchetta reads the captured pallina, so these calls must stay after the ball is
            // created. Each paddle is stored both on the ball and on the controller.
            pallina.racchettaSud = pingPong.racchettaRossa = Racchetta("RacchettaRossa", LatoPingPong.SUD, pallina.posizioneServizioSud);
            pallina.racchettaNord = pingPong.racchettaBlu = Racchetta("RacchettaBlu", LatoPingPong.NORD, pallina.posizioneServizioNord);
            return radice;

            Transform Punto(string nome, float x, float y, float z)
            {
                var punto = Oggetto(nome, radice.transform).transform;
                punto.localPosition = new Vector3(x, y, z);
                return punto;
            }

            GameObject Campo(string nome, Vector3 centro, Vector3 misure)
            {
                var campo = Oggetto(nome, radice.transform);
                // Any name other than CampoNord gets CAMPO_SUD.
                campo.tag = nome == "CampoNord" ? "CAMPO_NORD" : "CAMPO_SUD";
                var collider = campo.AddComponent<BoxCollider>();
                collider.center = centro;
                collider.size = misure;
                return campo;
            }

            Racchetta Racchetta(string nome, LatoPingPong giocatore, Transform servizio)
            {
                // Each paddle copies its service point's z, placing Red at -72 and Blue at 72 on
                // their serving lines.
                var oggetto = Punto(nome, 0, 0, servizio.localPosition.z).gameObject;
                oggetto.tag = "RACCHETTA";
                oggetto.AddComponent<BoxCollider>().size = new Vector3(10, 30, 4);
                oggetto.AddComponent<Touchable>();
                var racchetta = oggetto.AddComponent<Racchetta>();
                racchetta.giocatore = giocatore;
                racchetta.controllerLivello = pingPong;
                racchetta.pallina = pallina;
                racchetta.parametri = new Racchetta.Parametri(0, 0, 1);
                racchetta.lerpVelocitaRacchetta = 0.5f;
                racchetta.velocitaCPU = 0.1f;
                racchetta.intervalloVelocitaCPU = new Vector2(-30, 30);
                racchetta.numeroSampleVettoreTiro = 5;
                racchetta.secondiSuCuiFareIlSampling = 0.25f;
                racchetta.angoloMassimoConsentitoGesture = 45;
                return racchetta;
            }
        }

        /// <summary>
        /// La telecamera della scena guarda il tavolo dall'alto (il nord in alto) finché c'è la partita, poi torna com'era
        /// </summary>
        public class TelecameraDallAlto : MonoBehaviour
        {
            /// <summary>
            /// Camera position, rotation and orthographic size are saved on enable so OnDisable can
            /// restore them.
            /// </summary>
            private Vector3 posizione;
            private Quaternion rotazione;
            private float dimensione;

            private void OnEnable()
            {
                var telecamera = Camera.main;
                (posizione, rotazione, dimensione) = (telecamera.transform.position, telecamera.transform.rotation, telecamera.orthographicSize);
                // From y 100, Euler(90, 0, 0) points the view straight down and maps world +z to
                // screen up, so north is at the top. An orthographic size of 80 shows 160 units
                // vertically, z -80..80, which covers the table and both serving lines at ±72.
                telecamera.transform.SetPositionAndRotation(new Vector3(0, 100, 0), Quaternion.Euler(90, 0, 0));
                telecamera.orthographicSize = 80;
            }

            private void OnDisable()
            {
                var telecamera = Camera.main;
                // When no main camera is found, nothing is restored.
                if (telecamera == null) return;
                telecamera.transform.SetPositionAndRotation(posizione, rotazione);
                telecamera.orthographicSize = dimensione;
            }
        }
    }
}
