using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.Tris
{
    public class ControllerTris : ControllerLivello
    {
        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Prepara la griglia (una cella per posizione) e le triplette, poi inizia il primo round
        /// </summary>
        public override void Inizializza()
        {
            base.Inizializza();

            // One cell per grid position. indiceCella equals the array index, and RiempiCella,
            // MettilaDoveVuoi and the triplets all rely on that.
            griglia = new ControllerTris.Cella[posizioniGriglia.Length];
            for (int i = 0; i < griglia.Length; i++)
                griglia[i] = new ControllerTris.Cella { contenuto = ControllerTris.TipoTris.VUOTO, indiceCella = i };

            // Triplets read the grid through this reference, so it must be set before any win
            // check.
            foreach (var tripletta in tripletteDaControllare)
                tripletta.controllerLivello = this;

            Inizia();
        }

        /// <summary>
        /// Nuovo round: griglia vuota, inizia il Rosso (X)
        /// </summary>
        private void Inizia()
        {
            Resetta();
            turno = Giocatore.Rosso;
            controller.Turno(turno);
            canTap = true;
        }

        /// <summary>
        /// Quando tocca alla CPU (il Blu), gioca dopo tempoAttesa
        /// </summary>
        private void Update()
        {
            if (!inizializzato || vinto || !CPU || turno != Giocatore.Blu || !canTap) return;

            // Cleared before scheduling so later frames do not queue more CPU moves while the
            // delay runs. TurnoCPU turns it back on.
            canTap = false;
            LeanTween.delayedCall(gameObject, tempoAttesa, TurnoCPU);
        }

        /// <summary>
        /// Mette il segno nella cella (se è vuota), poi controlla vittoria e pareggio o passa il turno
        /// </summary>
        public void RiempiCella(int numeroCella, ControllerTris.TipoTris tipoTris)
        {
            // A taken cell is ignored and the turn does not change. numeroCella must be a valid
            // grid index.
            if (griglia[numeroCella].contenuto != ControllerTris.TipoTris.VUOTO) return;

            griglia[numeroCella].contenuto = tipoTris;
            var pool = tipoTris == ControllerTris.TipoTris.X ? pool_X : pool_O;
            var segno = pool.GetItemDisponibile();
            segno.transform.position = posizioniGriglia[numeroCella].position;
            segno.SetActive(true);
            listaSegni.Add(segno);
            AudioManager.Instance.Play(suonoSegno);

            var giocatore = tipoTris == ControllerTris.TipoTris.X ? Giocatore.Rosso : Giocatore.Blu;
            // The win is tested before the draw, so a move that fills the grid and completes a
            // triplet scores as a win.
            var triplettaVittoria = ControllaSeVinto(giocatore);
            if (triplettaVittoria >= 0)
            {
                VittoriaTris(giocatore, triplettaVittoria);
            }
            else if (ControllaSePareggio())
            {
                // Pareggio: nessun punto, dopo tempoAttesa si gioca un altro round
                canTap = false;
                LeanTween.delayedCall(gameObject, tempoAttesa, Inizia);
            }
            else
            {
                CambiaTurno();
            }
        }

        /// <summary>
        /// L'indice della tripletta completata dal giocatore, -1 se nessuna
        /// </summary>
        public int ControllaSeVinto(Giocatore giocatore)
        {
            foreach (var tripletta in tripletteDaControllare)
            {
                // The returned indice is used to index righeBianche, so each triplet's indice must
                // match its white line.
                if (tripletta.IsVinto(giocatore)) return tripletta.indice;
            }
            return -1;
        }

        /// <summary>
        /// Pareggio: la griglia è piena e nessuno ha fatto tris
        /// </summary>
        public bool ControllaSePareggio()
        {
            return IsGrigliaPiena()
                && ControllaSeVinto(Giocatore.Rosso) < 0
                && ControllaSeVinto(Giocatore.Blu) < 0;
        }

        /// <summary>
        /// Accende la riga bianca del tris, dà il punto al giocatore e, se la partita non è finita, inizia un nuovo round
        /// </summary>
        public void VittoriaTris(Giocatore giocatore, int triplettaVittoria)
        {
            canTap = false;
            righeBianche[triplettaVittoria].SetActive(true);
            AudioManager.Instance.Play(suonoRigaBianca);

            // The next round is scheduled only when this point does not end the match. Both steps
            // wait tempoAttesa.
            var partitaFinita = AumentaPunteggioGiocatore(giocatore, 1, true, null, tempoAttesa);
            if (!partitaFinita) LeanTween.delayedCall(gameObject, tempoAttesa, Inizia);
        }

        public void CambiaTurno()
        {
            turno = turno == Giocatore.Rosso ? Giocatore.Blu : Giocatore.Rosso;
            controller.Turno(turno);
        }

        private bool IsGrigliaPiena()
        {
            foreach (var cella in griglia)
            {
                if (cella.contenuto == ControllerTris.TipoTris.VUOTO) return false;
            }
            return true;
        }

        /// <summary>
        /// La CPU (il Blu, O) vince se può, altrimenti blocca il Rosso, altrimenti gioca dove capita
        /// </summary>
        public void TurnoCPU()
        {
            // The delayed call can fire after the match has already been won.
            if (vinto) return;

            var cella = ControllaSePuoiVincere();
            // The order is win, then block, then random. With O,O,empty in one triplet and
            // X,X,empty in another, the CPU completes its own.
            if (cella < 0) cella = ControllaSePuoiBloccare();
            if (cella < 0) cella = MettilaDoveVuoi();

            // Set before RiempiCella on purpose. After a win or a draw RiempiCella clears it
            // again; otherwise it stays on for Rosso's turn.
            canTap = true;
            RiempiCella(cella, ControllerTris.TipoTris.O);
        }

        /// <summary>
        /// La cella con cui la CPU completa un tris, -1 se non c'è
        /// </summary>
        public int ControllaSePuoiVincere()
        {
            foreach (var tripletta in tripletteDaControllare)
            {
                var cella = tripletta.PuoVincere(Giocatore.Blu);
                if (cella >= 0) return cella;
            }
            return -1;
        }

        /// <summary>
        /// La cella con cui la CPU impedisce il tris del Rosso, -1 se non c'è
        /// </summary>
        public int ControllaSePuoiBloccare()
        {
            foreach (var tripletta in tripletteDaControllare)
            {
                var cella = tripletta.PuoBloccare(Giocatore.Blu);
                if (cella >= 0) return cella;
            }
            return -1;
        }

        /// <summary>
        /// Una cella vuota a caso
        /// </summary>
        public int MettilaDoveVuoi()
        {
            var celleVuote = new List<int>();
            foreach (var cella in griglia)
            {
                if (cella.contenuto == ControllerTris.TipoTris.VUOTO) celleVuote.Add(cella.indiceCella);
            }
            // The int overload of Random.Range excludes the max, giving 0..Count-1. At least one
            // empty cell is needed. That holds because a full grid always ends in a win or a draw
            // before the CPU plays again.
            return celleVuote[UnityEngine.Random.Range(0, celleVuote.Count)];
        }

        /// <summary>
        /// Svuota la griglia, toglie i segni e spegne le righe bianche
        /// </summary>
        public void Resetta()
        {
            // Only the grid is cleared: triplet cells are separate objects and only their
            // indiceCella is ever read.
            foreach (var cella in griglia)
                cella.contenuto = ControllerTris.TipoTris.VUOTO;

            pool_X.DisattivaTutti();
            pool_O.DisattivaTutti();
            listaSegni.Clear();

            foreach (var riga in righeBianche)
                riga.SetActive(false);
        }

        public ControllerTris()
        {
        }

        [Serializable]
        public class Cella
        {
            public ControllerTris.TipoTris contenuto;

            public int indiceCella;
        }

        [Serializable]
        public class Tripletta
        {
            /// <summary>
            /// Le tre celle hanno il segno del giocatore (Rosso X, Blu O)
            /// </summary>
            public bool IsVinto(Giocatore giocatore)
            {
                var segno = giocatore == Giocatore.Rosso ? ControllerTris.TipoTris.X : ControllerTris.TipoTris.O;
                foreach (var cella in celle)
                {
                    if (controllerLivello.griglia[cella.indiceCella].contenuto != segno) return false;
                }
                return true;
            }

            /// <summary>
            /// La cella vuota con cui il giocatore completa la tripletta (ne ha già due), -1 se non c'è
            /// </summary>
            public int PuoVincere(Giocatore giocatore)
            {
                var segno = giocatore == Giocatore.Rosso ? ControllerTris.TipoTris.X : ControllerTris.TipoTris.O;
                return CellaVuotaConDue(segno);
            }

            /// <summary>
            /// La cella vuota con cui il giocatore impedisce all'avversario di completare la tripletta, -1 se non c'è
            /// </summary>
            public int PuoBloccare(Giocatore giocatore)
            {
                var segnoAvversario = giocatore == Giocatore.Rosso ? ControllerTris.TipoTris.O : ControllerTris.TipoTris.X;
                return CellaVuotaConDue(segnoAvversario);
            }

            private int CellaVuotaConDue(ControllerTris.TipoTris segno)
            {
                // X, X, empty returns the empty cell's index. X, X, O returns -1 because nothing
                // is empty. X, empty, empty returns -1 because only one matches.
                int uguali = 0, vuota = -1;
                foreach (var cella in celle)
                {
                    var contenuto = controllerLivello.griglia[cella.indiceCella].contenuto;
                    if (contenuto == segno) uguali++;
                    else if (contenuto == ControllerTris.TipoTris.VUOTO) vuota = cella.indiceCella;
                }
                return uguali == 2 && vuota >= 0 ? vuota : -1;
            }

            internal ControllerTris controllerLivello;

            public int indice;

            /// <summary>
            /// Only indiceCella of these cells is used; contenuto is always read from griglia.
            /// </summary>
            public ControllerTris.Cella[] celle;
        }

        public enum TipoTris
        {
            VUOTO,
            X,
            O
        }

        [SerializeField]
        public Transform[] posizioniGriglia;

        [SerializeField]
        public PoolSystem pool_X;

        [SerializeField]
        public PoolSystem pool_O;

        [SerializeField]
        public Transform trisTransform;

        [SerializeField]
        public Transform containerSegni;

        [SerializeField]
        public AudioClip suonoSegno;

        [SerializeField]
        public AudioClip suonoRigaBianca;

        [SerializeField]
        public GameObject[] righeBianche;

        [SerializeField]
        public ControllerTris.Tripletta[] tripletteDaControllare;

        private Tween tweenColore;

        private Camera telecamera;

        public List<GameObject> listaSegni;

        [SerializeField]
        public float tempoAttesa;

        [SerializeField]
        private bool inspector_bottone_35;

        [SerializeField]
        public Giocatore turno;

        [SerializeField]
        public ControllerTris.Cella[] griglia;
    }
}
