using UnityEngine;

namespace CalveNor.TalviDex.Spade
{
    public class CPU_Spada : MonoBehaviour
    {
        public ControllerSpade controllerSpade;
        public ToccoVirtuale toccoVirtuale;
        public Transform posizioneStartSpada;

        public Transform posizioneDiMezzo;
        public Transform posizioneSinistra;
        public Transform posizioneDestra;

        public Transform bersaglioA;
        public Transform bersaglioB;

        public bool spadaInMano;
        private bool isPrendendoSpada = false;
        private bool isLanciandoSpada = false;
        private float timerSpadaPresa = 0;
        public float sogliaPrimaDiLanciare;
        public float velocitaLerp;

        public void Inizializza()
        {
        }

        // Update is called once per frame
        private void Update()
        {
        }

        public void PrendiSpada()
        {
        }

        public void PortaSpadaAlCentro()
        {
        }

        public void LasciaSpada()
        {
        }

        public void LanciaSpada()
        {
        }

        private Vector3 DirezioneBersaglio(Transform bersaglio)
        {
            if (Random.Range(0, 2) == 0)
            {
                return (bersaglio.position - transform.position).normalized;
            }

            return (posizioneDestra.position - transform.position).normalized;
        }

        public void MuoviDestra()
        {
        }

        public void MuoviSinistra()
        {
        }
    }
}
