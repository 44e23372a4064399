/*
 * Runs one mole hole as a small state machine. EsciTalpa puts the mole out with the player's
 * bandana colour and a life timer taken from the controller. Update counts that timer down only
 * while the mole is out and the match is in play, and Ritorna then tweens it down through
 * Transizione to Nascosta. Colpita moves it to Stordita, which stops the countdown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.WhackAMole
{
    public class BucaTalpa : MonoBehaviour
    {
        public enum PosizioneTalpa
        {
            Nascosta,
            Uscita,
            Stordita,
            Transizione
        };

        public Giocatore coloreTalpa;

        public ControllerWhackAMole controller;

        [Header("Variabili di movimento")]
        public float velocitaUscita;
        public float velocitaEntrata;

        [Header("Collegamenti")]
        public Transform mesh;
        public SpriteRenderer bandana;
        public ParticleSystem particelle;
        public ParticleSystem particelleRitorno;
        public ParticleSystem particelleColpito;
        public Transform occhioSX, occhioDX;

        [Header("Stato")]
        [ReadOnly]
        public PosizioneTalpa posizioneTalpa;

        /// <summary>
        /// Seconds left before an out mole retreats. Each EsciTalpa resets it from
        /// controller.vitaTalpa.
        /// </summary>
        private float timerVita;
        private float vita;

        private Color coloreTrasparente;

        public bool IsFuori()
        {
            return posizioneTalpa == PosizioneTalpa.Uscita;
        }

        public bool IsNascosta()
        {
            return posizioneTalpa == PosizioneTalpa.Nascosta;
        }

        // Update is called once per frame
        public void Update()
        {
            if(IsFuori() && controller.partita.GetStatoPartita() == Partita.StatoPartita.InGioco)
            {
                timerVita -= Time.deltaTime;

                if(timerVita <= 0)
                    Ritorna();
            }
        }

        private IEnumerator Start()
        {
            yield return new WaitForSeconds(0.5f);

            // Captured after half a second. Until then coloreTrasparente stays the default clear
            // colour, and that is what Ritorna would apply to the bandana.
            coloreTrasparente = mesh.GetComponentInChildren<Renderer>().materials[0].color;
        }

        public void EsciTalpa(Giocatore giocatore)
        {
            posizioneTalpa = PosizioneTalpa.Uscita;

            bandana.color = Controller.Instance.PrendiColoreGiocatore(giocatore);
            particelle.gameObject.SetActive(true);

            mesh.SetLocalPositionAndRotation(
                new Vector3(mesh.localPosition.x, Mathf.Clamp(mesh.localPosition.y - 0.5f, -0.4f, mesh.localPosition.y * 2), 
                    mesh.position.z), 
                mesh.localRotation
            );

            // Whatever the first call set for y, the mole ends at local y 0.8.
            mesh.SetLocalPositionAndRotation(
                new Vector3(mesh.localPosition.x, 0.8f, mesh.localPosition.z), 
                mesh.localRotation
            );

            vita = controller.vitaTalpa;
            timerVita = vita;
        }

        public void Colpita()
        {
            posizioneTalpa = PosizioneTalpa.Stordita;
            // Requires a StunTarget component on this GameObject.
            StunTarget stunTarget = GetComponent<StunTarget>();
            stunTarget.enabled = true;

            particelleColpito.gameObject.SetActive(true);
        }

        public void Ritorna()
        {
            // Transizione keeps IsFuori false during the tween, so Update cannot call Ritorna
            // again. The duration is 0.2 times velocitaEntrata, e.g. 0.4 s for a value of 2.
            posizioneTalpa = PosizioneTalpa.Transizione;
            mesh.LeanMoveLocalY(-0.3f, 0.2f * velocitaEntrata).setEase(controller.in_curve).setOnComplete(() =>
            {
                posizioneTalpa = PosizioneTalpa.Nascosta;
                // Decrements the controller's leanTweenAttivi count once this tween finishes.
                controller.leanTweenAttivi -= 1;

                bandana.color = coloreTrasparente;
                particelle.gameObject.SetActive(false);
                particelleRitorno.gameObject.SetActive(true);
            });
        }
    }
}
