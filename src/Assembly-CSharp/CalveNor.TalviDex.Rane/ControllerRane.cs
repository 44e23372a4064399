/*
 * Spawns flies, and sometimes dragonflies, at a fixed set of spawn points. Start wraps each spawn
 * transform in a PosizioneMosca slot, which holds the pooled object and an occupied flag. Each
 * frame, Update first frees slots whose object has been deactivated, then advances a timer. Once
 * the random threshold is reached, it draws a new threshold and fills one free slot if fewer than
 * the cap are occupied.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.Rane
{
    public class ControllerRane : ControllerLivello
    {
        [Serializable]
        public class PosizioneMosca
        {
            public GameObject mosca;

            public Transform posizione;

            public bool occupata;
        }

        public override void Start()
        {
            base.Start();
            ranaBlu.cpu = CPU;
            // The slot array is rebuilt from posizioniSpawnMosca here, so any serialized values in
            // posizioniMosca are replaced, and both arrays share the same indices.
            posizioniMosca = new PosizioneMosca[posizioniSpawnMosca.Length];
            for (int i = 0; i < posizioniSpawnMosca.Length; i++)
            {
                posizioniMosca[i] = new PosizioneMosca { posizione = posizioniSpawnMosca[i] };
            }
            randomizzatore = new RandomizerNonRipete(posizioniMosca.Length, true);
            ImpostaSogliaSpawn();
        }

        private void ImpostaSogliaSpawn()
        {
            timerSpawn = 0f;
            // The float overload of Random.Range is used, so with a minimum of 1 and a maximum of
            // 3 the next spawn comes after 1 to 3 seconds.
            sogliaSpawn = UnityEngine.Random.Range(sogliaSpawnMinima, sogliaSpawnMassima);
        }

        private void Update()
        {
            if (vinto)
            {
                return;
            }
            // Freeing slots before counting keeps eaten flies from holding places against the cap.
            SvuotaPosizioniLibere();
            timerSpawn += Time.deltaTime;
            if (timerSpawn < sogliaSpawn)
            {
                return;
            }
            // The threshold is redrawn even when the cap blocks spawning, so a skipped spawn waits
            // a whole new interval.
            ImpostaSogliaSpawn();
            if (ContaMosche() < moscheMassimeContemporaneamente)
            {
                CompariMosca();
            }
        }

        private int ContaMosche()
        {
            int mosche = 0;
            foreach (PosizioneMosca posizioneMosca in posizioniMosca)
            {
                if (posizioneMosca.occupata) mosche++;
            }
            return mosche;
        }

        public void CompariMosca()
        {
            // Una posizione libera a caso
            if (ContaMosche() >= posizioniMosca.Length)
            {
                return;
            }
            // The guard above ensures at least one free slot exists, so this loop, which keeps
            // drawing indices until it hits an unoccupied slot, always ends.
            PosizioneMosca posizioneMosca;
            do
            {
                posizioneMosca = posizioniMosca[randomizzatore.Estrai()];
            }
            while (posizioneMosca.occupata);
            SpawnaMosca(posizioneMosca);
        }

        private void SvuotaPosizioniLibere()
        {
            // Le posizioni delle mosche mangiate tornano libere
            foreach (PosizioneMosca posizioneMosca in posizioniMosca)
            {
                // A slot counts as emptied once its object is inactive; clearing mosca drops the
                // reference so the slot no longer tracks an object the pool may reuse.
                if (posizioneMosca.occupata && !posizioneMosca.mosca.activeSelf)
                {
                    posizioneMosca.occupata = false;
                    posizioneMosca.mosca = null;
                }
            }
        }

        private void SpawnaMosca(ControllerRane.PosizioneMosca posizioneMosca)
        {
            // Ogni tanto una libellula al posto della mosca
            GameObject mosca = (UnityEngine.Random.value < 0.25f ? poolLibellule : poolMosche).GetItemDisponibile();
            // The object is moved to the slot before it is activated, so it first appears at the
            // spawn point.
            mosca.transform.position = posizioneMosca.posizione.position;
            mosca.SetActive(true);
            posizioneMosca.mosca = mosca;
            posizioneMosca.occupata = true;
        }

        public ControllerRane()
        {
        }

        [SerializeField]
        public float sogliaSpawnMinima;

        [SerializeField]
        public float sogliaSpawnMassima;

        /// <summary>
        /// If this exceeds the number of spawn points, the guard in CompariMosca limits spawning to
        /// that number.
        /// </summary>
        [SerializeField]
        public int moscheMassimeContemporaneamente;

        [SerializeField]
        public ValoreDifficolta valoreSogliaCPU;

        [SerializeField]
        [Header("Riferimenti")]
        public Rana ranaBlu;

        [SerializeField]
        public Transform[] posizioniSpawnMosca;

        [SerializeField]
        public ControllerRane.PosizioneMosca[] posizioniMosca;

        [SerializeField]
        public PoolSystem poolMosche;

        [SerializeField]
        public PoolSystem poolLibellule;

        private float timerSpawn;

        private float sogliaSpawn;

        private RandomizerNonRipete randomizzatore;
    }
}
