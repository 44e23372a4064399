using UnityEngine;

namespace CalveNor.TalviDex.Fishing
{
    public class Medusa : MonoBehaviour
    {
        [Header("COMPONENTI")]
        public ParticleSystem bolle;
        public AudioClip suonoMedusa;
        public AnimationCurve curvaAnimazioneSpinta;
        [ReadOnly] public float potenzaSpinta;
        public float potenzaSpintaMinima;
        public float potenzaSpintaMassima;
        public float tempoSpinta;
        public Transform limiteDestro;

        public LineRenderer tentacoloSinistraOutline;
        public LineRenderer tentacoloSinistraFill;
        public LineRenderer tentacoloDestraOutline;
        public LineRenderer tentacoloDestraFill;
        public CurvaBezier curvaTentacoloSinistra;
        public CurvaBezier curvaTentacoloDestra;

        private bool isAvanzando;
        private Vector3 coordinataDiMorte;
        private Direzione direzione;
        private Tween tweenMovimento;

        private void DisegnaTentacoli()
           {
        }

        private void Update()
           {
        }

        public void MuoviAvanti()
           {
        }

        public void Spawna(Vector3 posizione, Vector3 direzione, Vector3 coordinataDiMorte)
           {
        }
    }
}
