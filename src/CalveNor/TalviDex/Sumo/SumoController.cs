/*
 * Runs a two-wrestler sumo round. On start it makes sure the red wrestler has a touch input before
 * colouring it, switches the blue one to computer control when CPU is set, and measures the arena
 * between the north and south limits. Each frame it gives unfrozen computer-controlled wrestlers a
 * new random vertical target every 0.75 s and recomputes difficulty from red's score and a
 * drifting random modifier. VittoriaSumo and Punto freeze both wrestlers and schedule Resetta by
 * name 2.5 s later to unfreeze and reset them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.Sumo {
    public class ControllerSumo : ControllerLivello {
        public Sumoka sumokaRosso, sumokaBlu;
        public int vittorieNecessarie;
        public Transform limiteNord, limiteSud;

        public GameObject flash;
        // La scritta del livello
        public Text JOut;
        public AudioClip suonoFischio;

        // Questa difficoltà sta tra 1.0f e 2.0f
        [ReadOnly]
        public float difficolta = 1f;
        public float difficoltaMassima = 2f;
        public float difficoltaMinima = 1f;
        public float sogliaCambioRitmo = 2f;
        float timerCPU = 0;
        float timerCambioRitmo = 0;
        [ReadOnly]
        public float distanzaTraLimiti = 0;
        [ReadOnly]
        public float distanzaTraNordSumoka = 0;

        // Private variables
        float modificatoreDifficolta = 1;

        public override void Start() {
            base.Start();
            // Inizializza is overridden below with an empty body, so this explicitly runs the base
            // class's version.
            base.Inizializza();
            // Piccolo hack sperando che capiti prima la colorazione
            if (sumokaRosso.giocatore.tocco == null) {
                sumokaRosso.giocatore.tocco = sumokaRosso.pulsantePunch;
            }
            sumokaRosso.giocatore.Colora();
            if (CPU) sumokaBlu.giocatore.tipoGiocatore = ControlloGiocatore.CPU;

            // Vertical span of the arena; for example, north at y=4 and south at y=-2 gives 6.
            distanzaTraLimiti = limiteNord.position.y - limiteSud.position.y;
            distanzaTraNordSumoka = limiteNord.position.y - sumokaRosso.transform.position.y;
        }

        public override void Inizializza() {
        }

        public void Update() {
            timerCPU += Time.deltaTime;
            timerCambioRitmo += Time.deltaTime;

            // Nuova posizione
            if (timerCPU >= 0.75f) {
                // Only the y of the target is random, between the south and north limits; x and z
                // stay at the current position, and frozen wrestlers keep their old target.
                if (sumokaRosso.giocatore.tipoGiocatore == ControlloGiocatore.CPU && !sumokaRosso.frozen) {
                    sumokaRosso.posizioneCPU = new Vector3(sumokaRosso.transform.position.x, Random.Range(limiteSud.position.y, limiteNord.position.y), sumokaRosso.transform.position.z);
                }
                if (sumokaBlu.giocatore.tipoGiocatore == ControlloGiocatore.CPU && !sumokaBlu.frozen) {
                    sumokaBlu.posizioneCPU = new Vector3(sumokaBlu.transform.position.x, Random.Range(limiteSud.position.y, limiteNord.position.y), sumokaBlu.transform.position.z);
                }
                timerCPU = 0;
            }
            // Cambio ritmo
            if (timerCambioRitmo >= sogliaCambioRitmo) {
                // Every sogliaCambioRitmo seconds a coin flip scales the modifier by a random
                // 0.8–1.2, capped at 2 on one branch and floored at 0.5 on the other.
                if (difficolta != 1 || difficolta != 2) {
                    bool random = Random.value > 0.5f;
                    float valoreRandom = Random.Range(0.8f, 1.2f);
                    if (random) {
                        modificatoreDifficolta = Mathf.Min(valoreRandom * modificatoreDifficolta, 2);
                    } else {
                        modificatoreDifficolta = Mathf.Max(valoreRandom * modificatoreDifficolta, 0.5f);
                    }
                }
                timerCambioRitmo = 0;
            }

            // Difficulty grows linearly with red's share of the wins needed: with the defaults 1
            // and 2, three wins needed and one scored, the base is 1 × 1/3 + 1 ≈ 1.33, which the
            // modifier then scales to anywhere from 0.5 to 4.
            this.difficolta = (difficoltaMassima - difficoltaMinima) * (punteggioRosso / (float)vittorieNecessarie) + difficoltaMinima;
            this.difficolta *= modificatoreDifficolta;
        }

        public void VittoriaSumo(Giocatore giocatore) {
            flash.SetActive(true);
            TemarioAudioManager.Stop("BGM_Level");
            AudioManager.Instance.InClaxonOnly();
            TemarioAudioManager.Stop("Intro");
            AudioManager.Instance.Play(suonoFischio);
            // The id comparison decides whether the red wrestler is labelled with the winner's
            // colour.
            if (sumokaRosso.giocatore.id == giocatore.id) {
                sumokaRosso.colore = "rosso";
                sumokaRosso.frozen = true;
                sumokaBlu.colore = "blu";
            } else {
                sumokaRosso.colore = "blu";
                sumokaRosso.frozen = true;
                sumokaBlu.colore = "rosso";
            }
            giocatore.Punto();
            sumokaBlu.frozen = sumokaRosso.frozen = true;
            // Resetta is scheduled only while vinto is false, so once the match is won both
            // wrestlers stay frozen.
            if (!vinto) Invoke("Resetta", 2.5f);
        }

        public void Punto(Giocatore giocatore) {
            sumokaBlu.frozen = sumokaRosso.frozen = true;
            JOut.text = "E' un pareggio, papà! Riparto da zero.";
            // The player argument is not used; a draw just freezes both and resets after the same
            // delay.
            Invoke("Resetta", 2.5f);
        }

        public void Resetta() {
            JOut.text = "ora voglio proprio vedere come te la cavi!";
            sumokaBlu.frozen = sumokaRosso.frozen = false;
            flash.SetActive(false);
            TemarioAudioManager.PlayOrResume("BGM_Level");
            sumokaRosso.Resetta();
            sumokaBlu.Resetta();

            // The confetti objects are destroyed, but the lists that hold them are not cleared
            // here.
            foreach (GameObject confetto in sumokaRosso.confetti) {
                Destroy(confetto);
            }

            foreach (GameObject confetto in sumokaBlu.confetti) {
                Destroy(confetto);
            }

            sumokaBlu.vittoria = sumokaRosso.vittoria = false;
        }
    }
}
