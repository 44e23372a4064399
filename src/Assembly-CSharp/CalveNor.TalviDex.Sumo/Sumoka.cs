using UnityEngine;

namespace CalveNor.TalviDex.Sumo
{
    public class Sumoka : MonoBehaviour
    {
        public Giocatore giocatore;

        public Sumoka.Posizione posizione;

        public Transform pivot;

        public Punch pulsantePunch;

        [SerializeField]
        public ControllerSumo controllerLivello;

        [SerializeField]
        public Rigidbody2D myRigidbody;

        [SerializeField]
        public float potenzaSpinta;

        [SerializeField]
        public AudioClip[] suonoSpinta;

        [SerializeField]
        [Header("Game Objects Figura")]
        public GameObject braccioSX;

        [SerializeField]
        public GameObject braccioDX;

        [SerializeField]
        public GameObject testa;

        [SerializeField]
        public GameObject pancia;

        [SerializeField]
        public Transform posizioneBraccioSX_SU;

        [SerializeField]
        public Transform posizioneBraccioSX_GIU;

        [SerializeField]
        public Transform posizioneBraccioDX_SU;

        [SerializeField]
        public Transform posizioneBraccioDX_GIU;

        [SerializeField]
        public float velocitaAnimazione;

        [SerializeField]
        public AnimationCurve curvaAnimazione;

        private Tween tweenBraccioDestro;

        private Tween tweenBraccioSinistro;

        private Vector3 posizioneInizialeBraccioSX;

        private Vector3 posizioneInizialeBraccioDX;

        private Vector3 posizionIniziale;

        private void Update()
        {
            
        }

        private void Start()
        {
          
        }

        public void AvanzaCPU()
        {
           
        }

        public void Avanza()
        {
           
        }

        private void Anima(Sumoka.Posizione posizioneAvanza)
        {
           
        }

        private void FermaAnimazione()
        {
           
        }

        private void OnCollisionEnter2D(Collision2D collisione)
        {
           
        }

        public void Resetta()
        {
            
        }

        public enum Posizione
        {
            Neutro,
            DestroAvanti,
            SinistroAvanti
        }
    }
}
