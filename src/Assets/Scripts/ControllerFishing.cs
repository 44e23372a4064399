/*
 * Runs the fishing level. While the level state is PARTITA, it spawns a pooled fish and a Medusa
 * on separate timers. Each timer fires when its count passes a threshold drawn at random from an
 * inspector range. Fish enter from a random side and head for the opposite spawn point, while the
 * Medusa rises from the bottom of the field box to its top. It also holds the values the rods read
 * (immunity duration, ocean depth, CPU cast target) and copies the level's CPU flag onto the blue
 * rod at start.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CalveNor.TalviDex.Fishing
{
    public class ControllerFishing : ControllerLivello
    {
        public CannaDaPesca cannaBlu;
        public CannaDaPesca cannaRossa;
        /// <summary>
        /// Seconds between fish spawns, drawn anew with Random.Range(x, y) each time; 0.25–0.5
        /// gives roughly two to four fish a second.
        /// </summary>
        public Vector2 sogliaTimerPesceLimiti = new Vector2(0.25f, 0.5f);
        /// <summary>
        /// With the default equal limits, the Medusa threshold is fixed at 0.5 s.
        /// </summary>
        public Vector2 sogliaTimerMedusaLimiti = new Vector2(0.5f, 0.5f);
        [ReadOnly]
        public float sogliaTimerPesce;
        [ReadOnly]
        public float sogliaTimerMedusa;
        public Box limitiCampo;

        public Transform spawnPesciDestra;
        public Transform spawnPesciSinistra;
        public PoolSystem poolPesci;
        public Medusa medusa;
        [Tooltip("Dove la CPU lancia l'amo, sulla rotta dei pesci")]
        public Transform destinazioneFinePesceDestra;
        [Tooltip("Le quote dell'oceano: y è il fondo")]
        public Vector2 profonditaOceano;
        [Tooltip("Secondi in cui una canna resta fulminata e il suo amo non dà la scossa")]
        public float durataImmunita;

        float timerSpawnPesce;
        float timerSpawnMedusa;

        [SerializeField]
        [ButtonInspector("resettaSogliaPesce")]
        private bool inspector_bottone_15;
        [SerializeField]
        [ButtonInspector("resettaSogliaMedusa")]
        private bool inspector_bottone_18;

        public override void Start() {
            base.Start();
            // Only the blue rod takes the level's CPU flag; the red rod keeps its own setting.
            cannaBlu.CPU = CPU;

            sogliaTimerPesce = Random.Range(sogliaTimerPesceLimiti.x, sogliaTimerPesceLimiti.y);
            sogliaTimerMedusa = Random.Range(sogliaTimerMedusaLimiti.x, sogliaTimerMedusaLimiti.y);
        }
        void Update()
        {
            if (stato != StatoLivello.PARTITA)
                return;

            // Timers advance only during PARTITA, so they pause in every other state.
            timerSpawnPesce += Time.deltaTime;
            timerSpawnMedusa += Time.deltaTime;

            if (timerSpawnPesce >= sogliaTimerPesce)
            {
                SpawnaPesce();
                // The timer is reset to zero rather than reduced by the threshold, so any
                // overshoot past the threshold is dropped.
                timerSpawnPesce = 0f;
                sogliaTimerPesce = Random.Range(sogliaTimerPesceLimiti.x, sogliaTimerPesceLimiti.y);
            }
            if (timerSpawnMedusa >= sogliaTimerMedusa)
            {
                SpawnaMedusa();
                timerSpawnMedusa = 0f;
                sogliaTimerMedusa = Random.Range(sogliaTimerMedusaLimiti.x, sogliaTimerMedusaLimiti.y);
            }
        }
        public void Punto(Giocatore giocatore)
        {
            // Points count only during PARTITA, so points that arrive in any other state are
            // ignored.
            if (stato == StatoLivello.PARTITA) AumentaPunteggioGiocatore(giocatore);
        }
        public void SpawnaPesce()
        {
            // Integer Random.Range excludes the max, so sceltaLato is 0 or 1. With 0 the fish
            // spawns on the left and swims right toward the right spawn point; with 1 it spawns on
            // the right and swims left toward the left one.
            int sceltaLato = Random.Range(0, 2);

            Transform spawnPesce = spawnPesciSinistra;
            Giocatore giocatore = Giocatore.Rosso;

            if (sceltaLato == 0)
            {
                spawnPesce = spawnPesciSinistra;
                giocatore = Giocatore.Blu;
            }
            else if (sceltaLato == 1)
            {
                spawnPesce = spawnPesciDestra;
                giocatore = Giocatore.Rosso;
            }

            int sceltaPesci = Random.Range(0, poolPesci.oggettiPool.Length);
            GameObject pesce = poolPesci.GetItemDisponibile();
            // z is forced to 0, so the fish sits on the z = 0 plane whatever the spawn point's
            // depth.
            pesce.transform.position = new Vector3(spawnPesce.position.x, spawnPesce.position.y, 0f);
            pesce.transform.rotation = Quaternion.identity;

            Pesce script_pesce = pesce.GetComponent<Pesce>();

            script_pesce.Resetta(sceltaLato == 1 ? Vector3.left : Vector3.right, (sceltaLato == 1 ? spawnPesciSinistra : spawnPesciDestra).position);
        }
        public void SpawnaMedusa()
        {
            // Only the random x from the box is kept: y is pinned to the bottom edge, and the
            // Medusa is sent upward to the same x on the top edge.
            Vector3 posizioneMedusa = limitiCampo.Random();
            posizioneMedusa.y = limitiCampo.yMinima;
            medusa.Spawna(posizioneMedusa, Vector3.up, new Vector3(posizioneMedusa.x, limitiCampo.yMassima, 0f));
        }
        void OnDrawGizmos()
        {
            // Gizmos also draw in the editor before references are assigned, so each position
            // falls back to 0 when its object is missing.
            float posXSpawnPesciDestra = spawnPesciDestra == null ? 0f : spawnPesciDestra.position.x;
            float posYCannaBlu = cannaBlu == null ? 0f : cannaBlu.amo.position.y;
            float posXCannaBlu = cannaBlu == null ? 0f : cannaBlu.amo.position.x;
            float posYCannaRossa = cannaRossa == null ? 0f : cannaRossa.amo.position.y;
            float posXCannaRossa = cannaRossa == null ? 0f : cannaRossa.amo.position.x;

            if (spawnPesciDestra != null) {
                Gizmos.color = Color.red;
                // A vertical red line at the right spawn's x, from y 25 to 1000.
                Gizmos.DrawLine(new Vector3(posXSpawnPesciDestra, 25f, 0f), new Vector3(posXSpawnPesciDestra, 1000f, 0f));
            }
            // For each rod: a red line at the hook's height, a blue line at its CPU threshold and
            // a green dot on the hook.
            if (cannaBlu != null) {
                Gizmos.color = Color.red;
                Gizmos.DrawLine(new Vector3(-100f, posYCannaBlu, 0f), new Vector3(200f, posYCannaBlu, 0f));
                Gizmos.color = Color.blue;
                Gizmos.DrawLine(new Vector3(-100f, cannaBlu.sogliaCPU, 0f), new Vector3(200f, cannaBlu.sogliaCPU, 0f));
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(new Vector3(posXCannaBlu, posYCannaBlu, 0f), 0.2f);
            }
            if (cannaRossa != null) {
                Gizmos.color = Color.red;
                Gizmos.DrawLine(new Vector3(-100f, posYCannaRossa, 0f), new Vector3(200f, posYCannaRossa, 0f));
                Gizmos.color = Color.blue;
                Gizmos.DrawLine(new Vector3(-100f, cannaRossa.sogliaCPU, 0f), new Vector3(200f, cannaRossa.sogliaCPU, 0f));
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(new Vector3(posXCannaRossa, posYCannaRossa, 0f), 0.2f);
            }
        }
    }
}
