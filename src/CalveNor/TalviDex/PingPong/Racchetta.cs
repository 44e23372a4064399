/*
 * Moves a paddle, either from touch input or, for the CPU, toward a stored ball position, and
 * turns its motion into the spin, direction and power the ball reads when it is hit. FixedUpdate
 * tracks the paddle's velocity per step and keeps human paddles inside the court limits at the
 * ball's height. It also feeds a rolling window of normalized velocity samples, and the oldest of
 * these drives the shot direction. CalcolaParametri combines the ball's incoming direction, the
 * paddle's facing and that window. CPU paddles run it every step and human paddles on each touch
 * update, and PrendiParametriCollisione hands the ball a separate copy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.PingPong
{
    public partial class Racchetta : MonoBehaviour
    {
        /// <summary>
        /// Side this paddle plays; the ball uses it to pick the target court and the point winner.
        /// </summary>
        public Giocatore giocatore;

        [Tooltip("True se questa racchetta sara' giocata dalla cpu")] public bool CPU;
        [Header("Movimento")]
        [Tooltip("NORD : w (mentre lo schermo è ruotato a 180 sull'asse z)/ SUD : x")]
        [ReadOnly] public Vector3 velocita;
        /// <summary>
        /// Fraction of the distance to its target that the CPU paddle covers each step.
        /// </summary>
        public float velocitaCPU;
        /// <summary>
        /// Range of the random offset that CPUCaso adds to the CPU target on all three axes.
        /// </summary>
        public Vector2 intervalloVelocitaCPU;
        /// <summary>
        /// Fraction of the gap to its clamped position that a human paddle closes each step.
        /// </summary>
        public float lerpVelocitaRacchetta;

        public ControllerPingPong controllerLivello;
        public Parametri parametri;

        [Header("Logica sampling vettore tiro")]
        public float altezzaRacchetta;
        [Header("Campionamento")]
        [Tooltip("Quanti sample prenderà il vettore tiro\n" +
        "QUESTO NUMERO COINVOLGE L'INTERO CODICE, NON CAMBIARLO PRIMA DI AVVIARE IL GIOCO.")]
        public int numeroSampleVettoreTiro;

        /// <summary>
        /// Il parametro specifica ogni quanti secondi prendere un sample 
        /// </summary>
        public float secondiSuCuiFareIlSampling;

        /// <summary> se la gesture va sopra questo angolo (rispetto all'orizzontale verso il basso), 
        /// viene tolta la rotazione della pallina</summary>
        public float angoloMassimoConsentitoGesture;

        /// <summary>
        /// Seconds between samples, set once in Start: for example, 0.5 s over 10 samples gives
        /// 0.05 s.
        /// </summary>
        private float tempoTraSample;
        private float timerSample;
        /// <summary>
        /// Recent normalized paddle velocities, oldest first; index 0 feeds parametri.direzione.
        /// </summary>
        public List<Vector3> listaSampleVettoriTiro = new List<Vector3>();

        [Header("Collegamenti a racchette Player")]
        public Pallina pallina;

        private Transform myTransform;

        private Vector3 oldPosizione;
        private Vector3 posizione;
        private Vector3 posizionePallinaCPU;
        private Vector3 offsetCasualeCPU;

        void Start()
        {
            myTransform = transform;

            tempoTraSample = secondiSuCuiFareIlSampling / numeroSampleVettoreTiro;
        }

        void FixedUpdate()
        {
            if (!CPU)
            {
                // Velocity is this step's change in transform position, measured before clamping.
                oldPosizione = posizione;

                posizione = transform.position;

                velocita = posizione - oldPosizione;

                // The target is clamped to ±xCampo and ±zMinimaRacchetta and set to the ball's
                // height, then the paddle eases toward it.
                posizione.x = Mathf.Clamp(posizione.x, -controllerLivello.parametriCampo.xCampo, controllerLivello.parametriCampo.xCampo);

                posizione.z = Mathf.Clamp(posizione.z, -controllerLivello.parametriCampo.zMinimaRacchetta, controllerLivello.parametriCampo.zMinimaRacchetta);

                posizione.y = pallina.transform.position.y;

                transform.position = Vector3.Lerp(transform.position, posizione, lerpVelocitaRacchetta);
            }
            else
            {
                // The CPU paddle eases toward the stored target plus offset at its own height;
                // velocita is the movement it actually made this step.
                posizione = transform.position;
                transform.position = Vector3.Lerp(
                    transform.position,
                    new Vector3(
                        posizionePallinaCPU.x + offsetCasualeCPU.x,
                        transform.position.y,
                        posizionePallinaCPU.z + offsetCasualeCPU.z
                        ),
                    velocitaCPU
                );
                velocita = transform.position - posizione;

                // Parameters are refreshed every step for the CPU, so they are current whenever
                // the ball touches it.
                CalcolaParametri();
            }

            // Once the window is full, the oldest sample is dropped on the next step, so the
            // window holds numeroSampleVettoreTiro samples or one fewer; a new sample joins every
            // tempoTraSample seconds.
            if (listaSampleVettoriTiro.Count < numeroSampleVettoreTiro)
            {
                timerSample -= Time.fixedDeltaTime;
            }

            else
            {
                listaSampleVettoriTiro.RemoveAt(0);

                timerSample -= Time.fixedDeltaTime;
            }

            if (timerSample <= 0)
            {
                timerSample = tempoTraSample;
                listaSampleVettoriTiro.Add(velocita.normalized);
            }
        }

        /// <summary>
        /// Takes a new CPU target: the ball's current position plus the same random amount on x, y
        /// and z, both of which the controller may then limit.
        /// </summary>
        public void CPUCaso()
        {
            posizionePallinaCPU = pallina.transform.position;
            offsetCasualeCPU = Vector3.one * Random.Range(intervalloVelocitaCPU.x, intervalloVelocitaCPU.y);
            controllerLivello.LimitaPosizioneCPU(ref posizionePallinaCPU, ref offsetCasualeCPU);
        }

        public void CalcolaParametri()
        {
            parametri.spin = 0;

            Vector3 _velocitàPallinaNormalizzata = pallina.velocita.normalized;

            // Angle between the reversed paddle velocity and the paddle's up axis; a small angle
            // means the paddle is moving against up.
            float _differenzaAngolo = Vector3.Angle(-velocita.normalized, transform.up);
            Debug.Log("angolo : " + _differenzaAngolo);

            // Below the limit, the ball's direction is blended toward up: fully at 0 degrees and
            // halfway at half the limit.
            if (_differenzaAngolo < angoloMassimoConsentitoGesture)
                _velocitàPallinaNormalizzata = Vector2.Lerp(_velocitàPallinaNormalizzata, transform.up, 1f - (_differenzaAngolo / angoloMassimoConsentitoGesture));

            float _forzaRotazione;
            // Mathf.Sign returns 1 for 0, so x = 0 counts as the positive side.
            if (Mathf.Sign(transform.position.x) > 0)
            {
                // Example: on the positive side x = -0.5 gives 0.75 and spin 1; on the other side
                // the same x gives 0.25 and spin 0.5.
                _forzaRotazione = 1 - (_velocitàPallinaNormalizzata.x + 1) * 0.5f;
            }

            else
            {
                _forzaRotazione = (_velocitàPallinaNormalizzata.x + 1) * 0.5f;
            }

            // Above 0.65 gives full spin, above 0.2 gives half, and anything lower gives none.
            parametri.spin = (_forzaRotazione > 0.2f ? _forzaRotazione > 0.65f ? 1 : .5f : 0);

            // With a unit up axis, the test holds when velocita·up is below 0.5, and it needs at
            // least one sample; direction is then the oldest sample's y, with its sign flipped on
            // the negative x side.
            if ((velocita - myTransform.up).sqrMagnitude > velocita.sqrMagnitude && listaSampleVettoriTiro.Count > 0)
            {
                parametri.direzione = listaSampleVettoriTiro[0].y * Mathf.Sign(posizione.x);
            }
            else
                parametri.direzione = 0;

            // The remap input is the signed angle from the ball's direction to up, divided by 90,
            // so 90 degrees gives 1.
            parametri.potenza = RemapTennis.Remap(Vector2.SignedAngle(_velocitàPallinaNormalizzata, transform.up) / 90, 0.5f, 2);

            Debug.Log(velocita.normalized);

            Debug.Log(parametri);

            // Spin is removed on the positive z half outside the zoneSpin band; on negative z it
            // is kept.
            if (
                (posizione.z > 0 && posizione.z < controllerLivello.parametriCampo.zoneSpin.x)
                ||
                (posizione.z > 0 && posizione.z > controllerLivello.parametriCampo.zoneSpin.y)
                )
            {
                parametri.spin = 0;
            }

            // Upward paddle motion overrides the shot: direzione -1 puts the ball's aim 31 units
            // from the opponent's centre, and power is fixed at 3.5.
            if (velocita.y > 0.01f)
            {
                parametri.direzione = -1;
                parametri.potenza = 3.5f;
            }
        }

        public void OnDrawGizmos()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            if (velocita != null)
                Debug.DrawRay(transform.position, velocita * 10);

            if (!CPU)
            {
                Debug.DrawRay(posizione, velocita, Color.magenta);
                PowerUp.DisegnaFreccia(posizione, (posizione + velocita) * 10, Color.magenta);
            }

            else
            {
                Debug.DrawRay(posizionePallinaCPU, transform.position - posizionePallinaCPU);

                PowerUp.DisegnaFreccia(posizionePallinaCPU, posizionePallinaCPU + (transform.position - posizionePallinaCPU) * 10);
            }

            Debug.DrawRay(posizione, (-transform.position + posizione) * 3, Color.blue);
        }

        /// <summary>
        /// A release is handled like one last hold.
        /// </summary>
        public void OnRelease(Tocco tocco)
        {
            OnKeep(tocco);
        }

        /// <summary>
        /// La racchetta segue il dito sul piano del tavolo (alla sua altezza); il gesto dà i parametri del colpo
        /// </summary>
        public void OnKeep(Tocco tocco)
        {
            if (CPU) return;
            // The touch ray meets a horizontal plane at the paddle's current height; if it misses,
            // the paddle stays put but the parameters are still recomputed.
            Ray _raggio = new Ray(tocco.pointOnClipPlane, tocco.direzioneRaggia);
            if (new Plane(Vector3.up, transform.position).Raycast(_raggio, out float _distanza))
                transform.position = _raggio.GetPoint(_distanza);
            CalcolaParametri();
        }

        /// <summary>
        /// Returns a new object, so later updates to parametri do not change the values the ball is
        /// using.
        /// </summary>
        public Racchetta.Parametri PrendiParametriCollisione()
        {
            return new Racchetta.Parametri(parametri.spin, parametri.direzione, parametri.potenza);
        }

        [System.Serializable]
        public partial class Parametri
        {
            public float spin;
            public float direzione;
            public float potenza;

            public Parametri()
            {
            }

            public Parametri(float spin, float direzione, float potenza)
            {
                this.spin = spin;
                this.direzione = direzione;
                this.potenza = potenza;
            }

            public void Azzera()
            {
                spin = direzione = potenza = 0;
            }

            public void LogParametri()
            {
                Debug.Log(this);
            }
        }
    }
}
