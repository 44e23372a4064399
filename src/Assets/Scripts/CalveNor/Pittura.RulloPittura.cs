/*
 * Drives one paint roller. Each frame Update sets the Rigidbody2D velocity from player input or
 * from CPU steering toward the controller's target, or eases it to zero outside play. It then
 * spins the mesh and scrolls its texture from that velocity. Speed and enlargement pickups change
 * the current speed, drag, maximum speed, scale and trail width, and start countdowns that Update
 * runs down. When a countdown ends, the values that Inizializza captured once are restored, so
 * Inizializza must run before any power-up for those baselines to be the unmodified ones.
 */
using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Pittura
{
    public class RulloPittura : MonoBehaviour
    {
        public Giocatore giocatore;

        [Header("Variabili di movimento")]
        public float velocitaMovimento = 150f;
        public float velocitaGirata = 100f;
        public float velocitaRotazioneTexture = 100;

        [Header("Collegamenti")]
        public ControllerPittura controller;
        public Rigidbody2D myRigid;
        public Transform meshRullo;
        public Material materialeRulloBase;
        public MeshRenderer meshTextureRullo;
        public SpriteRenderer spriteRullo;
        public LimitaVelocita scriptLimitaVelocita;

        public ParticleSystem particelleVelocita;
        public ParticleSystem particelleBomba;
        public TrailRenderer trail;

        [Header("PowerUp Velocità")]
        public float durataVelocita;

        public float durataIngrandimento;
        public float scalaIngrandimento;
        public float scalaIngrandimentoTrail;

        public float velocitaDurantePowerUp;
        public float linearDragDurantePowerUp;
        public float velocitaMassimaDurantePowerUp;

        public GameObject esplosione;

        [ReadOnly]
        public bool powerUpVelocita;
        [ReadOnly]
        public bool powerUpIngrandimento;
        [ReadOnly]
        public float timerVelocita;
        [ReadOnly]
        public float timerIngrandimento;

        [SerializeField, ButtonInspector("Test")]
        private bool inspector_bottone_36;

        [SerializeField, ButtonInspector("PowerUpBomba")]
        private bool inspector_bottone_31;

        /// <summary>
        /// Material instance taken from meshTextureRullo.material, so texture scrolling affects
        /// only this roller's renderer.
        /// </summary>
        private Material materialeRullo;

        /// <summary>
        /// Speed used by Muovi. Both power-ups overwrite it, and removing either one resets it to
        /// velocitaMovimento even while the other is still active.
        /// </summary>
        private float velocitaMovimentoAttuale;

        private float dragIniziale;
        private float velocitaMassimaIniziale;
        private float scalaIniziale;
        private float larghezzaTrailIniziale;
        private Vector2 direzioneRandom;

        private float timerCPU;

        private bool inizializzato;

        /// <summary>
        /// After one second timerCPU is shifted by up to 0.15 s either way, so rollers started
        /// together do not retarget on the same frame.
        /// </summary>
        private IEnumerator Start()
        {
            Inizializza();

            direzioneRandom = Random.insideUnitCircle;

            yield return new WaitForSeconds(1f);

            timerCPU += Random.Range(-0.15f, 0.15f);
        }

        private void Inizializza()
        {
            // Update also calls this, and the guard keeps the baselines from being recaptured
            // after a power-up has changed them.
            if (inizializzato) return;

            velocitaMovimentoAttuale = velocitaMovimento;

            dragIniziale = myRigid.linearDamping;
            velocitaMassimaIniziale = scriptLimitaVelocita.velocitaMassima;
            scalaIniziale = meshRullo.localScale.x;
            larghezzaTrailIniziale = trail.startWidth;
            materialeRullo = meshTextureRullo.material;

            inizializzato = true;
        }

        private void Update()
        {
            Inizializza();

            // Velocity is set directly only while the body is kinematic and the match is in play.
            // Otherwise it lerps toward zero by a Time.deltaTime fraction each frame.
            if (myRigid.isKinematic && controller.partita.GetStatoPartita() == Partita.StatoPartita.InGioco)
            {
                if (giocatore.giocatoreCPU)
                {
                    Vector2 direzioneTarget;

                    timerCPU += Time.deltaTime;

                    // Both branches compute the same steering. This one first draws a new random
                    // offset and restarts the two-second count.
                    if (timerCPU >= 2)
                    {
                        timerCPU = 0;
                        direzioneRandom = Random.insideUnitCircle;

                        direzioneTarget = (controller.target.position - (Vector3)myRigid.position).normalized + (Vector3)direzioneRandom;
                    }
                    else
                        direzioneTarget = (controller.target.position - (Vector3)myRigid.position).normalized + (Vector3)direzioneRandom;

                    // A unit vector to the target plus an offset inside the unit circle has a
                    // length from 0 to 2, so speed varies with it. For target direction (1,0) and
                    // offset (-0.9,0) the length is 0.1, so Muovi is skipped and the previous
                    // velocity is kept.
                    if (direzioneTarget.magnitude > .3f)
                        Muovi(direzioneTarget);
                }
                else
                    Muovi(controller.inputController.GetDirezioniInput(giocatore));
            }
            else
                myRigid.linearVelocity = Vector3.Lerp(myRigid.linearVelocity, Vector3.zero, Time.deltaTime);

            // Rotates about an axis perpendicular to the velocity in the XY plane, so the mesh
            // rolls along its direction of travel, turning faster at higher speed.
            meshRullo.Rotate(Time.deltaTime * velocitaRotazioneTexture * (new Vector3(-myRigid.linearVelocity.y, myRigid.linearVelocity.x, 0)));

            if (powerUpVelocita)
            {
                timerVelocita -= Time.deltaTime;
                if (timerVelocita <= 0)
                    TogliPowerUpVelocita();
            }

            if (powerUpIngrandimento)
            {
                timerIngrandimento -= Time.deltaTime;
                if (timerIngrandimento <= 0)
                    TogliPowerUpIngrandimento();
            }

            // Scrolls the texture vertically by the x velocity. With velocitaRotazioneTexture 100,
            // x velocity 3 and a 0.02 s frame, the offset changes by -0.3.
            var materialeRulloTMP = materialeRullo.GetTextureOffset("_MainTex");

            materialeRullo.SetTextureOffset("_MainTex",
                new Vector2(materialeRulloTMP.x, materialeRulloTMP.y + velocitaRotazioneTexture * -myRigid.linearVelocity.x * Time.deltaTime / 20));
        }

        public void MettiPowerUpVelocita()
        {
            powerUpVelocita = true;
            timerVelocita = durataVelocita;

            scriptLimitaVelocita.velocitaMassima = velocitaMassimaDurantePowerUp;
            myRigid.linearDamping = linearDragDurantePowerUp;
            velocitaMovimentoAttuale = velocitaDurantePowerUp;
        }

        public void TogliPowerUpVelocita()
        {
            scriptLimitaVelocita.velocitaMassima = velocitaMassimaIniziale;
            myRigid.linearDamping = dragIniziale;
            powerUpVelocita = false;
            velocitaMovimentoAttuale = velocitaMovimento;
        }

        public void MettiPowerUpIngrandimento()
        {
            powerUpIngrandimento = true;
            timerIngrandimento = durataIngrandimento;

            // Sets an absolute scale rather than multiplying the captured scalaIniziale.
            meshRullo.transform.localScale = new Vector3(scalaIngrandimento, scalaIngrandimento, scalaIngrandimento);
            trail.startWidth = larghezzaTrailIniziale * scalaIngrandimentoTrail;

            // Speed scales with size, e.g. 150 at scale 2 gives 300, replacing any speed power-up
            // value.
            velocitaMovimentoAttuale = velocitaMovimento * scalaIngrandimento;
        }

        public void TogliPowerUpIngrandimento()
        {
            meshRullo.transform.localScale = new Vector3(scalaIniziale, scalaIniziale, scalaIniziale);
            trail.startWidth = larghezzaTrailIniziale;
            powerUpIngrandimento = false;

            velocitaMovimentoAttuale = velocitaMovimento;
        }

        public void PowerUpBomba()
        {
            Instantiate(esplosione, this.transform.position, new Quaternion(0, 0, 0, 1));
        }

        public void Muovi(Vector2 direzione)
        {
            // The speed is scaled by fixedDeltaTime, not the frame time. With 150, a 0.02 step and
            // a unit direction, the velocity is 3.
            myRigid.linearVelocity = velocitaMovimentoAttuale * Time.fixedDeltaTime * direzione;
        }

        public void OnRelease()
        {
            // A CPU roller passes its own player to ScambiaProprietarioColore. A human one passes
            // the controller's last touching player.
            if(giocatore.giocatoreCPU)
                controller.ScambiaProprietarioColore(giocatore);
            else
                controller.ScambiaProprietarioColore(controller.GetLastPlayerTouch());
        }

        public void OnTriggerEnter2D(Collider2D other)
        {
            // Checked in order, so a collider with several pickup kinds triggers only the first
            // match. Speed and enlargement pickups are destroyed here, while an active
            // PitturaPowerUp is only reported through Raccolto.
            if(other.TryGetComponent(out VelocitaPickUp velocita))
            {
                MettiPowerUpVelocita();
                Destroy(other.gameObject);
            }
            else if (other.TryGetComponent(out IngrandisciPickUp ingrandisci))
            {
                MettiPowerUpIngrandimento();
                Destroy(other.gameObject);
            }
            else if (other.TryGetComponent(out PitturaPowerUp powerUp) && powerUp.attivo)
                powerUp.Raccolto(giocatore);
        }

    }
}
