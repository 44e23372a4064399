using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.Pirati
{
    public class ControllerPirati : ControllerLivello
    {
        [Header("Impostazioni")]
        public int vitaIniziale;

        public float fovLontano;
        public float fovNormale;

        [Header("Riferimenti")]
        public Camera telecamera;
        public NavePirata naveRossa;
        public NavePirata naveBlu;

        public AudioClip suonoCannone;
        public AudioClip suonoColpito;

        public PoolSystem poolPalleCannone;

        public ParticleSystem particella;
        public Transform[] bocchePalleCannone;
        public float ogniQuantiSecondiSpara;
        private float timerSparo;

        public NavePirata scriptCPU;

        private float timerAumentoPalleInGioco;
        public float sogliaAumentoPalleInGioco;
        [Space()]
        public int palleMassimeInGioco;
        public int palleMassimeInGiocoAlMassimo;
        [ReadOnly]
        public int palleInGioco;
        [SerializeField]
        [ButtonInspector("inspector_bottone_17")]
        private bool inspector_bottone_17;

        public override void Start()
        {
        }

        public override void Inizializza()
        {
        }

        private IEnumerator CoroutineStart()
        {
            yield break;
        }

        private void Update()
        {
        }

        public void SputaPalla()
        {
        }

        public void Colpito(Giocatore giocatore)
        {
        }
    }
}
