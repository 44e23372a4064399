namespace CalveNor.TalviDex.Rubasoldi
{
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Un soldo sul tavolo (Moneta o Banconota). Il dito che lo tocca lo aggancia con un rampino libero, che parte dalla
    /// cassaforte della metà dello schermo in cui il dito si trova, e lo trascina; la cassaforte in cui entra lo prende. Contro la CPU il soldo
    /// rimasto sul tavolo per il tempo di reazione della CPU viene agganciato dal suo cursore e portato nella cassaforte blu.
    /// </summary>
    [RequireComponent(typeof(Touchable))]
    public class Trascinabile : MonoBehaviour
    {
        /// <summary>
        /// Il cursore della CPU: un figlio del soldo, presente mentre la CPU lo trascina
        /// </summary>
        public class ToccoCPU : MonoBehaviour
        {
            /// <summary>
            /// True while the CPU drags this coin; a finger cannot grab it meanwhile.
            /// </summary>
            [ReadOnly] public bool presenzaCursore;
        }

        public ControllerRubasoldi controller;
        public ToccoCPU toccoCPU;
        [Tooltip("Velocità con cui la CPU trascina il soldo verso la sua cassaforte")]
        public float velocitaCPU = 3f;

        private Tocco tocco;
        private RampinoRubasoldi rampino;
        private Cassaforte cassaforteRampino;
        private float timerCPU;

        private void OnEnable()
        {
            // Each time the coin comes back on the table, the CPU waits a fresh random time within
            // the controller's range before it may grab it.
            Vector2 tempoReazione = controller.PrendiIntervalloTempoReazioneCPU();
            timerCPU = Random.Range(tempoReazione.x, tempoReazione.y);
        }

        /// <summary>
        /// A press is refused when the coin is already held, the match is won, that finger already
        /// holds a coin or no hook is free. PrendiRampinoLibero also stores the hook it finds, so
        /// it must stay the last test.
        /// </summary>
        public void OnPress(Tocco tocco)
        {
            // Un dito aggancia un soldo solo, con un rampino libero
            if (this.tocco != null || toccoCPU.presenzaCursore || controller.vinto
                || controller.listaTocchiPresenti.Exists(t => t.fingerId == tocco.fingerId) || !PrendiRampinoLibero())
                return;

            this.tocco = tocco;
            controller.AggiungiTocco(tocco);
            rampino.AssegnaTocco(tocco);
        }

        public void OnKeep(Tocco tocco)
        {
            // Only the finger that grabbed the coin moves it, and z is kept so the coin keeps its
            // depth.
            if (tocco == this.tocco)
                transform.position = new Vector3(tocco.pointOnClipPlane.x, tocco.pointOnClipPlane.y, transform.position.z);
        }

        public void OnRelease(Tocco tocco)
        {
            if (tocco != this.tocco)
                return;

            this.tocco = null;
            controller.RimuoviTocco(tocco);
        }

        private void Update()
        {
            // timerCPU runs down only while no finger holds the coin, the CPU plays and the match
            // is on. Once at zero it stays there, so the CPU grabs as soon as it is under
            // PrendiRampiniMassimiCPU and a hook is free.
            if (toccoCPU.presenzaCursore)
            {
                // The CPU moves at velocitaCPU units per second and stops exactly on the blue
                // safe.
                transform.position = Vector3.MoveTowards(transform.position, cassaforteRampino.transform.position, velocitaCPU * Time.deltaTime);
            }
            else if (tocco == null && controller.CPU && !controller.vinto && (timerCPU -= Time.deltaTime) <= 0f
                     && controller.listaTocchiCPUPresenti.Count < controller.PrendiRampiniMassimiCPU() && PrendiRampinoLibero())
            {
                toccoCPU.presenzaCursore = true;
                cassaforteRampino = controller.cassaforteBlu;
                controller.AggiungiTocco(toccoCPU);
                rampino.AssegnaTocco(toccoCPU);
            }

            // Il rampino del dito parte dalla cassaforte della metà dello schermo in cui il dito si trova
            if (tocco != null)
                cassaforteRampino = tocco.posizione.y < Screen.height / 2f ? controller.cassaforteRossa : controller.cassaforteBlu;
            // The hook is stretched from the coin to its safe on every frame that a finger or the
            // cursor holds it.
            if (tocco != null || toccoCPU.presenzaCursore)
                rampino.SetPosizioni(transform.position, cassaforteRampino.transform.position);
        }

        private bool PrendiRampinoLibero()
        {
            // The first hook holding nothing is kept in rampino; FindObjectsOfType sees only
            // active hooks.
            rampino = FindObjectsOfType<RampinoRubasoldi>().FirstOrDefault(r => r.toccoAssociato == null && r.toccoCPUAssociato == null);
            return rampino != null;
        }

        private void OnTriggerEnter2D(Collider2D altro)
        {
            var cassaforte = altro.GetComponent<Cassaforte>();
            if (cassaforte && !controller.vinto)
                cassaforte.PrendiSoldo(this);
        }

        /// <summary>
        /// Il soldo preso dalla cassaforte torna nella pool: lascia il suo rampino
        /// </summary>
        private void OnDisable()
        {
            // Going through OnRelease also removes the finger from the controller's list.
            if (tocco != null)
                OnRelease(tocco);

            if (toccoCPU.presenzaCursore)
            {
                toccoCPU.presenzaCursore = false;
                controller.RimuoviTocco(toccoCPU);
            }
        }
    }
}
