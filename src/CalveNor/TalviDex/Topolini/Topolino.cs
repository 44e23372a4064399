/*
 * Drives one mouse each frame. Update first probes for a hazard-layer collider next to the mouse
 * (IsSottoZampa), then either flees from it, marks the escape once it is clear, heads for the
 * active cheese, or stops. RaggiungiPosizione turns a target into a Rigidbody2D velocity and flips
 * the sprite by negating localScale.x, and it reads the colliders cached by the two overlap
 * probes, so the probes must run earlier in the frame. A CPU countdown is reset to a random
 * frequenzaCPU whenever danger is predicted ahead, and it calls TocchiCPU when it runs out.
 * Trigger contacts award cheese points, apply paw damage or hand the mouse to the other player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.Topolini
{
    public partial class Topolino : MonoBehaviour
    {
        [Header("IMPOSTAZIONI")]
        public Giocatore giocatore;
        public float velocitaGirata;
        public float velocitaMovimento;
        public float volumeSuonoCorsa;
        public float velocitaLerpAudio;
        public float raggioCollisione;
        /// <summary>
        /// Limit on the x-difference computed in RaggiungiPosizione. When the absolute difference
        /// is above it, the move reports itself as halted.
        /// </summary>
        public float sogliaAngoloDotProduct;
        public LayerMask layerPericolo;
        /// <summary>
        /// x is the lower bound and y the upper bound passed to Random.Range when frequenzaCPU is
        /// rerolled.
        /// </summary>
        public Vector2 intervalloFrequenzaCPU;
        /// <summary>
        /// Seconds that timerCPU is reset to. It is rerolled on a repeated alert and when the mouse
        /// changes player.
        /// </summary>
        [ReadOnly] public float frequenzaCPU;

        [Header("RIFERIMENTI")]
        public ControllerTopolini controller;

        public AudioClip suonoFormaggio;
        public AudioSource suonoWindUp;
        public Rigidbody2D myRigid;
        public Transform myTrans;
        public ParticleSystem gocceSudore;
        public Animator animator;
        public AudioClip suonoPreso;
        public ParticleSystem stelline;
        [ReadOnly] public bool isFermo;
        [ReadOnly] public float direzioneGirata;
        /// <summary>
        /// Set while the last Update found danger. IsSottoZampa spawns the alert and rerolls the
        /// frequency only when this is already set, and the escape branch of Update uses it to fire
        /// once.
        /// </summary>
        bool wasFermo;

        /// <summary>
        /// Results of the latest IsSottoZampa and IsGoingSottoZampa probes, or null when nothing
        /// was hit. They are kept so that RaggiungiPosizione and OnDrawGizmos can read them later.
        /// </summary>
        Collider2D colliderTrovato;
        Collider2D colliderTrovatoGoing;

        bool isStunnato;
        /// <summary>
        /// Counts down in Update, and the CPU acts once it reaches zero or below.
        /// </summary>
        float timerCPU;

        void Start()
        {
            isFermo = true;
        }

        void Ferma()
        {
            isFermo = true;
            myRigid.linearVelocity = Vector2.zero;
        }

        /// <summary>
        /// Blends the current heading toward posizione and writes the velocity. It returns true
        /// when a probe collider is cached, when x is aligned within 0.0001, or when the
        /// x-difference exceeds sogliaAngoloDotProduct. While stunned it does nothing and returns
        /// false.
        /// </summary>
        bool RaggiungiPosizione(Vector3 posizione)
        {
            bool isFermo = false;

            if (!isStunnato)
            {
                Vector3 trasform = (posizione - myTrans.position).normalized;
                trasform.z = 0f;

                Vector3 velocitaCorrente = myRigid.linearVelocity;
                // Below 0.1 speed the heading falls back to the facing side at a tenth of unit
                // length, e.g. (0.1, 0, 0) when localScale.x is 1, so a standing mouse still has a
                // direction to compare.
                velocitaCorrente = velocitaCorrente.magnitude > 0.1f ? velocitaCorrente.normalized : (Vector3.right * myTrans.localScale.x) / 10f;

                // Lerp clamps t to 1, so above 50 fps this is only a partial blend, e.g. about
                // 0.83 at 60 fps.
                Vector3 vettoreMovimento = Vector3.Lerp(velocitaCorrente, trasform, 50f * Time.deltaTime);

                // Positive when the target lies behind the facing side. Example: facing right
                // (scale 1) while idle gives a current x of 0.1. A target straight to the left
                // gives 0.1 − (−1) = 1.1, so the branch below drops horizontal motion and flips
                // the sprite.
                float differenzaDot = velocitaCorrente.x * myTrans.localScale.x - trasform.x * myTrans.localScale.x;

                if (!(colliderTrovato == null && colliderTrovatoGoing == null))
                {
                    isFermo = true;
                }

                if (Mathf.Abs(myTrans.position.x - posizione.x) < 0.0001f)
                {
                    isFermo = true;
                }
                else if (differenzaDot > 0.1f)
                {
                    vettoreMovimento = new Vector3(0f, vettoreMovimento.y, 0f);
                    myTrans.localScale = myTrans.localScale.ModificaX(-myTrans.localScale.x);
                }
                else if (differenzaDot < -0.1f)
                {
                    // The target is on the facing side but the heading lags behind, so horizontal
                    // motion is dropped for this frame without a flip.
                    vettoreMovimento = new Vector3(0f, vettoreMovimento.y, 0f);
                }

                if (Mathf.Abs(differenzaDot) > sogliaAngoloDotProduct)
                {
                    isFermo = true;
                }

                // vettoreMovimento is not renormalised, so the speed can fall below
                // velocitaMovimento while turning.
                myRigid.linearVelocity = vettoreMovimento * velocitaMovimento;
            }

            return isFermo;
        }

        bool IsSottoZampa()
        {
            // The probe is a 0.1-radius circle placed raggioCollisione along GetEsterno(). Its
            // result is cached for RaggiungiPosizione.
            colliderTrovato = Physics2D.OverlapCircle((Vector2)transform.position + GetEsterno() * raggioCollisione, 0.1f, layerPericolo);

            if (colliderTrovato != null)
            {
                if (wasFermo)
                {
                    Effects.instance.Instantiate("AllertaTopolini", transform.position);

                    CalcolaFrequenzaCPU();
                }
                return true;
            }

            return false;
        }

        void CalcolaFrequenzaCPU()
        {
            frequenzaCPU = Random.Range(intervalloFrequenzaCPU.x, intervalloFrequenzaCPU.y);
        }

        bool IsGoingSottoZampa()
        {
            // Looks further out than IsSottoZampa: 8 times GetEsterno() plus one frame of the
            // current velocity, with half of raggioCollisione as the radius. A hit restarts the
            // CPU countdown.
            colliderTrovatoGoing = Physics2D.OverlapCircle((Vector2)transform.position + (GetEsterno() * 8) + myRigid.linearVelocity * Time.deltaTime, raggioCollisione / 2, layerPericolo);

            if (colliderTrovatoGoing != null)
            {
                timerCPU = frequenzaCPU;

                return true;
            }

            return false;
        }

        public void Update()
        {
            // Cleared only when the mouse is halted under the paw with time left, which freezes
            // the CPU countdown for that frame.
            bool avanzaTimerCPU = true;

            if (!isStunnato)
            {
                if (IsSottoZampa())
                {
                    RaggiungiPosizione((Vector2)transform.position + (GetEsterno() * 2));

                    wasFermo = true;
                    if (isFermo && timerCPU > 0)
                        avanzaTimerCPU = false;
                    else if (isFermo)
                        IsGoingSottoZampa();

                    // Facing is forced by height: above the raised-paw position the sprite faces
                    // negative x, and below it positive x.
                    if (myTrans.localScale.x > 0 && transform.position.y > controller.zampaGatto.posizioneZampaSu.position.y)
                        myTrans.localScale = myTrans.localScale.ModificaX(-Mathf.Abs(myTrans.localScale.x));
                    else if (myTrans.localScale.x < 0 && transform.position.y < controller.zampaGatto.posizioneZampaSu.position.y)
                        myTrans.localScale = myTrans.localScale.ModificaX(Mathf.Abs(myTrans.localScale.x));

                    if (!isFermo)
                    {
                        animator.Play("Respiro");

                        timerCPU = frequenzaCPU;

                        gocceSudore.Stop();

                        if (!suonoWindUp.isPlaying)
                            suonoWindUp.Play();
                    }
                }
                else if (!IsSottoZampa() && wasFermo == true)
                {
                    // Reached on the first frame after the danger is gone. The probe runs again in
                    // the condition above, and this effect plays once before wasFermo is cleared.
                    Effects.instance.Instantiate("MvpTopolini", transform.position);
                    wasFermo = false;
                }
                else if (controller.IsFormaggioAttivo())
                {
                    wasFermo = false;
                    RaggiungiPosizione(controller.formaggio.transform.position);
                }
                else
                {
                    wasFermo = false;
                    
                    Ferma();
                    animator.Play("Ansimo");
                }
            }
            else
            {
                animator.Play("Stunnato");
                Ferma();
            }

            if (avanzaTimerCPU)
                timerCPU -= Time.deltaTime;

            // The countdown triggers TocchiCPU only for the red player, with CPU enabled and the
            // cheese active. Otherwise it keeps going negative.
            if (timerCPU <= 0 && controller.CPU && giocatore == Giocatore.Rosso && controller.IsFormaggioAttivo())
                TocchiCPU();
        }

        public void OnPress(Tocco tocco)
        {
            // Any press stuns the mouse for half a second, and a release does nothing.
            Stunna();
        }

        public void OnRelease(Tocco tocco)
        {

        }

        public void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.gameObject.CompareTag("Collider_Formaggio"))
            {
                controller.Punto(giocatore);
                collider.gameObject.GetComponentInParent<FormaggioTopolini>().Scompari();
                // Sorting order 9 is set here on taking cheese, and the player-paw damage branch
                // below applies only to mice with this order.
                GetComponent<SpriteRenderer>().sortingOrder = 9;
                GetComponent<AudioSource>().pitch = 1f;

                Effects.instance.Instantiate("Fumo_Comparsa_Topolini", transform.position + (Vector3)GetEsterno() * 2);
                Effects.instance.FormaggioPreso(transform.position, controller.PosizioneUI(giocatore));

                if (suonoFormaggio != null)
                {
                    AudioManager.Instance.Play(suonoFormaggio);
                }
            }
            else if ((collider.gameObject.CompareTag("Collider_ZampaFinale") || collider.gameObject.CompareTag("Collider_ZampaPlayer")))
            {
                // Calling IsSottoZampa here reruns the probe and refreshes colliderTrovato before
                // the player paw is judged.
                if (!IsSottoZampa() && collider.gameObject.CompareTag("Collider_ZampaPlayer"))
                {
                    if (controller.IsZampa(collider))
                    {
                        if (GetComponent<SpriteRenderer>().sortingOrder == 9)
                        {
                            PrendiDanno();
                            stelline.transform.localPosition = ((Vector3)(GetEsterno() * 0.15f)).ModificaZ(-1f);
                            stelline.transform.up = (Vector2)controller.zampaGatto.zampa.position - (Vector2)transform.position;
                            stelline.Play();
                        }
                    }
                }
                else if (collider.gameObject.CompareTag("Collider_ZampaFinale") && !isStunnato)
                {
                    // The final paw hands the mouse to the other player. With CPU enabled, a mouse
                    // now owned by Blu is drawn at 6, otherwise at 8.
                    giocatore = controller.GetOppositePlayer(giocatore);
                    if (!(controller.CPU && giocatore == Giocatore.Blu))
                        GetComponent<SpriteRenderer>().sortingOrder = 8;
                    else
                        GetComponent<SpriteRenderer>().sortingOrder = 6;

                    if(!IsSottoZampa())
                    {
                        // When out of danger, a fresh CPU delay is drawn, and the predictive probe
                        // restarts the countdown with it if a hazard lies ahead.
                        CalcolaFrequenzaCPU();
                        IsGoingSottoZampa();
                    }
                }
            }
        }

        void Stunna()
        {
            StartCoroutine(StunnaCoroutine());
        }

        IEnumerator StunnaCoroutine()
        {
            // While this is set, Update skips all probing and movement.
            isStunnato = true;

            yield return new WaitForSeconds(0.5f);

            isStunnato = false;
        }        

        public void PrendiDanno()
        {
            // The point goes to the opposing player.
            controller.Punto(controller.GetOppositePlayer(giocatore));
            controller.CallDestroyTopolino(this);

            Effects.instance.Instantiate("EffettoColpoZampaTopolino", transform.position + Vector3.down * 0.2f + (Vector3)GetEsterno() * 0.6f);
            Effects.instance.Instantiate("MorteTopolini", transform.position);
        }

        public void Blocca()
        {
            // Kinematic keeps physics from moving the body until Sblocca restores Dynamic.
            myRigid.bodyType = RigidbodyType2D.Kinematic;
            suonoWindUp.Stop();
            stelline.Stop();
        }

        public void Sblocca()
        {
            myRigid.bodyType = RigidbodyType2D.Dynamic;
        }

        void OnDrawGizmos()
        {
            if (Application.isPlaying)
            {
                // Red when both cached probes hit, green otherwise. The sphere sits at 1.5 times
                // raggioCollisione when the near probe hit, and 0.5 times otherwise.
                Gizmos.color = (colliderTrovatoGoing != null && colliderTrovato != null) ? Color.red : Color.green;
                Gizmos.DrawSphere((Vector2)transform.position + GetEsterno() * raggioCollisione * (colliderTrovato != null ? 1.5f : 0.5f), 0.2f);
            }
        }
    }
}
