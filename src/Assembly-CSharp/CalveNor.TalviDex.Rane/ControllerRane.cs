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
           
        }

        private void ImpostaSogliaSpawn()
        {
        }

        private void Update()
        {
            
        }

        private int ContaMosche()
        {
            return 0;
        }

        public void CompariMosca()
        {
           
        }

        private void SvuotaPosizioniLibere()
        {
           
        }

        private void SpawnaMosca(ControllerRane.PosizioneMosca posizioneMosca)
        {
            
        }

        public ControllerRane()
        {
        }

        [SerializeField]
        public float sogliaSpawnMinima;

        [SerializeField]
        public float sogliaSpawnMassima;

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
