/*
 * Moves one player, either from its joystick direction or from the path the CPU picks, and handles
 * its mud, energy-drink, crown and lawnmower contacts. Each physics step scales the base speed by
 * the slowdown and speed-up multipliers and clamps the result to the controller's garden area.
 * Update runs the effect timers down, adds a point every second the crown is worn, and steers the
 * CPU. A knockback coroutine raises isPrendendoDanno, which stops normal movement, blocks further
 * hits and stops crown pickup until it ends. The controller reads and writes the same crown and
 * energy-drink state.
 */
using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.KingYard {
    public class GiocatoreKingYard : MonoBehaviour {
        // Variabili
        [Header("Variabili")]
        [SerializeField] public Giocatore giocatore;
        /// <summary>
        /// The controller compares the distance between the two players with the sum of both radii
        /// to detect contact.
        /// </summary>
        [SerializeField] public float raggioGiocatore;
        [SerializeField] public float velocitaMovimento;
        /// <summary>
        /// Both multipliers can apply at once; for example, 4 * 0.5 * 2 gives a speed of 4.
        /// </summary>
        [SerializeField] public float modificatoreRallentamento;
        [SerializeField] public float tempoRallentamento;
        [SerializeField] public float modificatoreVelocita;
        [SerializeField] public float tempoVelocita;
        /// <summary>
        /// The CPU heads for the energy drink only when it is nearer than this.
        /// </summary>
        [SerializeField] public float distanzaMassimaPerPrendereEnergyDrinkCPU;
        /// <summary>
        /// Length of the knockback vector when the other player hits this one; the next field sets
        /// the length for lawnmower hits.
        /// </summary>
        [SerializeField] public float potenzaDannoGiocatore = 30f;
        [SerializeField] public float potenzaDannoTagliaErba = 50f;
        
        [Header("Script di riferimento")] 
        [SerializeField] public PersonaggioCPU scriptCPU;

        [SerializeField] public ParticleSystem particelleStelline;
        [SerializeField] public ParticleSystem particelleSudore;
        
        [SerializeField] public ControllerKingYard controller;
        
        [SerializeField] public CalveNor.TalviDex.GuardieLadri.Personaggio personaggio;
        [SerializeField] public ParticleSystem ormeDx;
        [SerializeField] public ParticleSystem ormeSx;
        [SerializeField] public Transizione coronaInTesta;

        [SerializeField] public AudioClip suonoColpito;
        [SerializeField] public AudioClip suonoCoronaPresa;
        [SerializeField] public AudioClip suonoVelocita;
        [SerializeField] public AudioClip suonoTic;
        [SerializeField] public AudioClip[] suoniFango;

        [ReadOnly] public bool isRallentato;
        private float timerRallentato;
        
        [ReadOnly] public bool isVelocizzato;
        private float timerVelocizzato;
        
        [ReadOnly] public bool hasCorona;
        private float timerCorona;

        [ReadOnly] public bool isPrendendoDanno = false;
        
        /// <summary>
        /// CPU control needs a PersonaggioCPU script and the controller's CPU flag; if either is
        /// missing, the joystick steers.
        /// </summary>
        private bool IsCPU() => scriptCPU != null && controller.CPU;

        // Il giocatore va dove punta il suo joystick (la CPU dove la porta il suo percorso), più lento nel fango e più
        // veloce con l'energy drink, dentro il giardino
        private void FixedUpdate() {
            if (!controller.inizializzato || controller.vinto || isPrendendoDanno) return;

            Vector2 direzione = IsCPU() ? scriptCPU.Aggiorna() : personaggio.direzione;
            float velocita = velocitaMovimento * (isRallentato ? modificatoreRallentamento : 1f) * (isVelocizzato ? modificatoreVelocita : 1f);
            // Clampa keeps the player inside the garden area, which the controller shrinks by the
            // player's radius.
            transform.position = controller.areaClampGiardino.Clampa(transform.position + (Vector3)(direzione * velocita * Time.deltaTime));

            // A squared magnitude of 0.01 is a dead zone for stick magnitudes below 0.1.
            bool inMovimento = direzione.sqrMagnitude > 0.01f;
            // Play and Stop are called only when movement starts or stops, so the footprints are
            // not restarted every step. ormeDx stands in for both systems.
            if (inMovimento != ormeDx.isPlaying) {
                if (inMovimento) { ormeDx.Play(); ormeSx.Play(); }
                else { ormeDx.Stop(); ormeSx.Stop(); }
            }
        }

        private void Update() {
            if (!controller.inizializzato || controller.vinto) return;

            // Getting muddy again resets the timer to the full tempoRallentamento rather than
            // adding time.
            if (isRallentato && (timerRallentato -= Time.deltaTime) <= 0) Sfangati();
            if (isVelocizzato && (timerVelocizzato -= Time.deltaTime) <= 0) VelocizzatiFinito();

            // Ogni secondo con la corona in testa è un punto
            if (hasCorona && (timerCorona += Time.deltaTime) >= 1f) {
                // Subtracting 1 keeps the leftover fraction; for example, 1.02 becomes 0.02, so
                // points don't drift slower than one per second.
                timerCorona -= 1f;
                AudioManager.Instance.Play(suonoTic);
                // When AumentaPunteggioGiocatore returns true, BloccaTutto stops both players and
                // hides the energy drink.
                if (controller.AumentaPunteggioGiocatore(giocatore, tempoAttesaVittoria: 1f)) controller.BloccaTutto();
            }

            if (IsCPU()) DecidiCPU();
        }

        // La CPU fugge con la corona, insegue chi ce l'ha, va a prendere l'energy drink vicino o la corona a terra, o vaga
        private void DecidiCPU() {
            // Più è difficile, più la CPU è accurata
            scriptCPU.percentualeAccuratezza = Mathf.Clamp(controller.difficoltaCalcolata * 100f, 1f, 100f);
            // Priority order: a crowned CPU flees its opponent, and otherwise it chases a near
            // energy drink, then an opponent holding the crown, then the crown on the ground. With
            // none of these it wanders.
            GiocatoreKingYard avversario = controller.PrendiGiocatoreInverso(giocatore);
            if (hasCorona) {
                scriptCPU.targetRunaway = avversario.transform;
                scriptCPU.CambiaStato(PersonaggioCPU.Stato.Runaway);
                return;
            }
            Transform obiettivo = null;
            Transform energyDrink = controller.energyDrink.transform;
            if (controller.isEnergyDrinkAttivo && Vector2.Distance(transform.position, energyDrink.position) < distanzaMassimaPerPrendereEnergyDrinkCPU) obiettivo = energyDrink;
            else if (avversario.hasCorona) obiettivo = avversario.transform;
            else if (controller.corona.gameObject.activeSelf) obiettivo = controller.corona.transform;
            scriptCPU.targetChase = obiettivo;
            scriptCPU.CambiaStato(obiettivo != null ? PersonaggioCPU.Stato.Chase : PersonaggioCPU.Stato.Wander);
        }

        public void OnTriggerEnter2D(Collider2D collider) {
            PowerUpYard powerUp = collider.GetComponent<PowerUpYard>();
            if (powerUp == null || controller.vinto) return;

            switch (powerUp.tipoPowerUp) {
                case PowerUpYard.TipoPowerUp.Fango:
                    Infangati();
                    break;
                case PowerUpYard.TipoPowerUp.EnergyDrink:
                    // The inactive check stops the same drink from being taken twice before it
                    // disappears.
                    if (!controller.isEnergyDrinkAttivo) break;
                    controller.isEnergyDrinkAttivo = false;
                    controller.energyDrink.Scompari();
                    Velocizzati();
                    break;
                case PowerUpYard.TipoPowerUp.Corona:
                    // A player being knocked back cannot grab the crown, for example the crown
                    // just dropped at its feet.
                    if (controller.corona.gameObject.activeSelf && !isPrendendoDanno) PrendiCorona();
                    break;
                case PowerUpYard.TipoPowerUp.Tagliaerba:
                    // The crown drops only if a new knockback actually starts.
                    if (PrendiDanno((transform.position - collider.transform.position).normalized * potenzaDannoTagliaErba) && hasCorona) LasciaCorona();
                    break;
            }
        }

        // Metodi di gioco
        public void PrendiCorona() {
            hasCorona = true;
            timerCorona = 0;
            controller.corona.Scompari();
            coronaInTesta.Appari();
            AudioManager.Instance.Play(suonoCoronaPresa);
        }
        // La corona cade a terra dove si trova il giocatore
        public void LasciaCorona() {
            hasCorona = false;
            coronaInTesta.Scompari();
            // The crown reappears on the ground where the player stands.
            controller.corona.transform.position = transform.position;
            controller.corona.Appari();
        }
        public void Infangati() {
            isRallentato = true;
            timerRallentato = tempoRallentamento;
            particelleSudore.Play();
            // Random.Range with ints excludes its upper bound, so every index is valid when
            // suoniFango is not empty.
            AudioManager.Instance.Play(suoniFango[UnityEngine.Random.Range(0, suoniFango.Length)]);
        }
        
        public void Sfangati()
        {
            isRallentato = false;
            particelleSudore.Stop();
        }

        public void Velocizzati()
        {
            isVelocizzato = true;
            timerVelocizzato = tempoVelocita;
            AudioManager.Instance.Play(suonoVelocita);
        }

        public void VelocizzatiFinito()
        {
            isVelocizzato = false;
        }

        // Spinto via nella direzione (lunga quanto la potenza del colpo); chi sta già prendendo un colpo non ne prende altri
        public bool PrendiDanno(Vector3 direzione) {
            // Returning false tells callers no new hit happened, so they skip dropping the crown.
            if (isPrendendoDanno) return false;
            StartCoroutine(CoroutinePrendiDanno(direzione));
            return true;
        }

        private IEnumerator CoroutinePrendiDanno(Vector3 direzione) {
            const float durataSpinta = 0.5f;
            isPrendendoDanno = true;
            particelleStelline.Play();
            AudioManager.Instance.Play(suonoColpito);
            for (float tempo = 0; tempo < durataSpinta; tempo += Time.deltaTime) {
                // The push speed falls linearly from full to zero over 0.5 s. With a strength of
                // 30, the total push is 30 * 0.5 / 2 = 7.5 units, clamped to the garden.
                transform.position = controller.areaClampGiardino.Clampa(transform.position + direzione * (1f - tempo / durataSpinta) * Time.deltaTime);
                yield return null;
            }
            isPrendendoDanno = false;
        }

        private void OnDrawGizmos() {
            
        }
    }
}
