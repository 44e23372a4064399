/*
 * Drives a pooled fish that Update keeps in one of three states. It swims at a random idle speed
 * along the direction set by Resetta. It chases a rod's hook once that hook enters its trigger
 * while the rod is casting. It hangs on the hook after Pescato catches it within
 * sogliaPresoDallaCanna, which makes the rod reel in and scores a point for that rod's player. It
 * deactivates itself when it passes its death coordinate or when its rod casts again, and after
 * every move it turns toward its motion and beats its body and tail faster the faster it goes.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Fishing
{
    public class Pesce : MonoBehaviour
    {
        [Header("PROPRIETA'")]
        [ReadOnly] public float velocitaIdle;
        public float velocitaIdleMinima;
        public float velocitaIdleMassima;
        public float velocitaInseguimentoMassima;
        public float velocitaLerpRotazione;
        public float sogliaPresoDallaCanna;
        private Vector3 direzioneIniziale;

        [Header("ANIMAZIONE PENDOLO")] 
        public Pendolo pendoloCorpo;
        public Pendolo pendoloCoda;
        public float velocitaMassimaAnimazionePendolo;
        public float velocitaPendoloCorpoMinima;
        public float velocitaPendoloCodaMinima;

        [Header("COMPONENTI")]
        public AudioClip suonoPreso;

        public CannaDaPesca cannaDaPescaRossa;
        public CannaDaPesca cannaDaPescaBlu;
        public CircleCollider2D collisore;

        private float velocitaPendoloCorpoIniziale;
        private float velocitaPendoloCodaIniziale;
        private Vector3 coordinataDiMorte;
        private Vector3 posizioneLastFrame;
        private float velocita;
        private float velocitaInseguimento;
        private bool isAmmaliato;
        private Giocatore ammaliatore;
        private bool isPescato;
        private Direzione direzione;

        private void Start()
           {
            // Cached once, so the speed scaling in Update always starts from these values and not
            // from the previous frame's scaled ones.
            velocitaPendoloCorpoIniziale = pendoloCorpo.velocita;
            velocitaPendoloCodaIniziale = pendoloCoda.velocita;
           }

           public void Resetta(Vector3 direzione, Vector3 coordinataDiMorte)
           {
            // Il pesce parte da dove l'ha messo il controller e nuota verso la coordinata di morte
            direzioneIniziale = direzione.normalized;
            this.coordinataDiMorte = coordinataDiMorte;
            // Facing is fixed here from the sign of x, with zero counting as right; the 180° yaw
            // flips the fish to face left.
            this.direzione = direzione.x < 0f ? Direzione.Sinistra : Direzione.Destra;
            velocitaIdle = Random.Range(velocitaIdleMinima, velocitaIdleMassima);
            velocita = velocitaIdle;
            velocitaInseguimento = 0f;
            isAmmaliato = false;
            isPescato = false;
            collisore.enabled = true;
            transform.rotation = Quaternion.Euler(0f, this.direzione == Direzione.Sinistra ? 180f : 0f, 0f);
            // Without this, the first frame would count the jump from the fish's previous pooled
            // position as movement.
            posizioneLastFrame = transform.position;
            gameObject.SetActive(true);
        }

           private void Update()
           {
            // Only the caught and chasing branches use this rod, and both run after Pescato or
            // OnTriggerEnter2D has set ammaliatore.
            CannaDaPesca canna = ammaliatore == Giocatore.Rosso ? cannaDaPescaRossa : cannaDaPescaBlu;
            if (isPescato)
            {
                // Appeso all'amo che lo ritira, finché la canna non lancia di nuovo
                if (canna.isLanciando)
                {
                    gameObject.SetActive(false);
                    return;
                }
                transform.position = canna.amo.position;
            }
            else if (isAmmaliato && canna.isLanciando)
            {
                // Insegue l'amo sempre più veloce, finché non abbocca
                velocitaInseguimento = Mathf.MoveTowards(velocitaInseguimento, velocitaInseguimentoMassima, velocitaInseguimentoMassima * Time.deltaTime);
                velocita = velocitaInseguimento;
                transform.position = Vector3.MoveTowards(transform.position, canna.amo.position, velocita * Time.deltaTime);
                if (Vector3.Distance(transform.position, canna.amo.position) <= sogliaPresoDallaCanna)
                    Pescato(ammaliatore);
            }
            else
            {
                // Nuota per la sua strada; oltre la coordinata di morte torna nella pool
                isAmmaliato = false;
                // If the rod stops casting, the chase ends here and speed eases back to idle at
                // the same rate instead of jumping to it.
                velocita = Mathf.MoveTowards(velocita, velocitaIdle, velocitaInseguimentoMassima * Time.deltaTime);
                transform.position += direzioneIniziale * velocita * Time.deltaTime;
                // The fish has passed once the death point lies behind it along its direction:
                // with direction (1,0), death x at 10 and the fish at x 10.1, the dot product is
                // -0.1.
                if (Vector3.Dot(coordinataDiMorte - transform.position, direzioneIniziale) < 0f)
                {
                    gameObject.SetActive(false);
                    return;
                }
            }

            // Si gira verso dove nuota, e corpo e coda battono più in fretta quanto più va veloce
            Vector3 movimento = transform.position - posizioneLastFrame;
            posizioneLastFrame = transform.position;
            // A zero frame time would divide by zero below; posizioneLastFrame has already been
            // updated.
            if (Time.deltaTime <= 0f)
                return;
            // Actual speed divided by idle speed: with an idle speed of 2 and 0.1 units moved in
            // 0.025 s, the result is 4/2 = 2. That doubles both pendulum speeds before each is
            // clamped to its own minimum and the shared maximum.
            float fattore = velocitaIdle > 0f ? movimento.magnitude / Time.deltaTime / velocitaIdle : 1f;
            pendoloCorpo.velocita = Mathf.Clamp(velocitaPendoloCorpoIniziale * fattore, velocitaPendoloCorpoMinima, velocitaMassimaAnimazionePendolo);
            pendoloCoda.velocita = Mathf.Clamp(velocitaPendoloCodaIniziale * fattore, velocitaPendoloCodaMinima, velocitaMassimaAnimazionePendolo);
            // Using |x| keeps the tilt sign the same for both facings, because the 180° yaw
            // already mirrors a left-facing fish; a step of (-1,1) tilts it 45° up.
            float inclinazione = Mathf.Atan2(movimento.y, Mathf.Abs(movimento.x)) * Mathf.Rad2Deg;
            Quaternion rotazione = Quaternion.Euler(0f, direzione == Direzione.Sinistra ? 180f : 0f, inclinazione);
            // The lerp factor scales with frame time, so the fish turns gradually toward the
            // target rotation.
            transform.rotation = Quaternion.Lerp(transform.rotation, rotazione, velocitaLerpRotazione * Time.deltaTime);
        }

           private void OnDrawGizmos()
           {
            // Shows the catch radius in the editor.
            Gizmos.DrawWireSphere(transform.position, sogliaPresoDallaCanna);
        }

           public void Pescato(Giocatore giocatore)
           {
            // Il pesce resta all'amo, la canna lo ritira e il pescatore fa punto
            CannaDaPesca canna = giocatore == Giocatore.Rosso ? cannaDaPescaRossa : cannaDaPescaBlu;
            isPescato = true;
            isAmmaliato = false;
            // Set before Update runs, so Update follows the hook of the rod that caught the fish.
            ammaliatore = giocatore;
            // Disabling the collider stops further trigger checks while the fish hangs on the
            // hook.
            collisore.enabled = false;
            AudioManager.instance.Play(suonoPreso);
            canna.Ritira(transform.position);
            canna.controller.Punto(giocatore);
        }

           private void OnTriggerEnter2D(Collider2D collider)
           {
            if (isAmmaliato || isPescato)
                return;

            // Solo un amo in acqua ammalia il pesce, che da lì lo insegue
            CannaDaPesca canna = collider.GetComponentInParent<CannaDaPesca>();
            // The collider must be the hook's own transform, not some other part of the rod, and
            // the rod must be casting.
            if (canna != null && canna.amo == collider.transform && canna.isLanciando)
            {
                isAmmaliato = true;
                ammaliatore = canna.giocatore;
                velocitaInseguimento = velocita;
            }
        }
    }
}
