using System.Collections.Generic;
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

        // Fermo tra un incontro e l'altro; la posizione verso cui spinge la CPU; il colore, la vittoria e i coriandoli
        // dell'incontro (li impostano e li azzerano il controller)
        [ReadOnly] public bool frozen, vittoria;
        [ReadOnly] public Vector3 posizioneCPU;
        [ReadOnly] public string colore;
        public List<GameObject> confetti = new List<GameObject>();

        private void Update()
        {
            if (frozen) return;
            if (giocatore.tipoGiocatore == ControllerLivello.ControlloGiocatore.CPU) AvanzaCPU();

            // Spinto fuori dal ring, oltre il limite nord o sud: l'incontro è dell'altro lottatore
            float y = transform.position.y;
            // Only y is tested against the north and south limits. The winner is whichever of
            // sumokaRosso and sumokaBlu this fighter is not.
            if (y > controllerLivello.limiteNord.position.y || y < controllerLivello.limiteSud.position.y)
                controllerLivello.VittoriaSumo((this == controllerLivello.sumokaRosso ? controllerLivello.sumokaBlu : controllerLivello.sumokaRosso).giocatore);
        }

        private void Start()
        {
            // Rest positions are captured once here. Resetta and FermaAnimazione return to them,
            // so they depend on Start having run.
            posizionIniziale = transform.position;
            posizioneInizialeBraccioSX = braccioSX.transform.localPosition;
            posizioneInizialeBraccioDX = braccioDX.transform.localPosition;
        }

        /// <summary>
        /// The dot product is positive only while posizioneCPU lies ahead along pivot.up. The
        /// per-frame chance scales with deltaTime, so the push rate does not depend on frame rate.
        /// For example, 0.5 × 4 gives about 2 pushes a second, or about 0.033 per frame at 60 fps.
        /// </summary>
        public void AvanzaCPU()
        {
            // Finché l'avversario la tiene più indietro della posizione scelta, la CPU spinge: in media difficolta colpi per
            // ogni animazione delle braccia
            if (Vector3.Dot(posizioneCPU - transform.position, pivot.up) > 0 && Random.value < controllerLivello.difficolta * velocitaAnimazione * Time.deltaTime)
                Avanza();
        }

        public void Avanza()
        {
            // Checked here as well because Avanza is public and can be reached without going
            // through Update.
            if (frozen) return;
            // Un colpo con il braccio che era dietro: il lottatore è spinto in avanti
            posizione = posizione == Posizione.DestroAvanti ? Posizione.SinistroAvanti : Posizione.DestroAvanti;
            Anima(posizione);
            myRigidbody.AddForce(pivot.up * potenzaSpinta, ForceMode2D.Impulse);
        }

        private void Anima(Sumoka.Posizione posizioneAvanza)
        {
            // Il braccio del lato che avanza va su, l'altro torna giù
            bool destro = posizioneAvanza == Posizione.DestroAvanti;
            // One animation step lasts 1 / velocitaAnimazione, so 4 gives 0.25 s. The value must
            // be above zero.
            float tempo = 1f / velocitaAnimazione;
            tweenBraccioDestro = LorrariaTween.Muovi(braccioDX, (destro ? posizioneBraccioDX_SU : posizioneBraccioDX_GIU).localPosition, tempo)
                .SetLocalCoordinate().SetCurvaAnimazione(curvaAnimazione).SetCancellaTweenSimili();
            tweenBraccioSinistro = LorrariaTween.Muovi(braccioSX, (destro ? posizioneBraccioSX_GIU : posizioneBraccioSX_SU).localPosition, tempo)
                .SetLocalCoordinate().SetCurvaAnimazione(curvaAnimazione).SetCancellaTweenSimili();
        }

        private void FermaAnimazione()
        {
            // Running tweens are cancelled before the rest positions are written. Otherwise they
            // could keep moving the arms after the reset.
            foreach (Tween tween in new[] { tweenBraccioDestro, tweenBraccioSinistro })
                if (LorrariaTween.IsTweening(tween)) LorrariaTween.Cancella(tween);
            braccioSX.transform.localPosition = posizioneInizialeBraccioSX;
            braccioDX.transform.localPosition = posizioneInizialeBraccioDX;
        }

        private void OnCollisionEnter2D(Collision2D collisione)
        {
            // I due lottatori si scontrano
            if (collisione.gameObject.GetComponent<Sumoka>() != null) AudioManager.Instance.Play(suonoSpinta);
        }

        public void Resetta()
        {
            // Di nuovo al proprio posto, fermo e con le braccia giù
            FermaAnimazione();
            posizione = Posizione.Neutro;
            // Velocity is cleared along with the position, so the fighter does not keep sliding
            // from the last bout's pushes.
            myRigidbody.velocity = Vector2.zero;
            myRigidbody.position = posizionIniziale;
        }

        public enum Posizione
        {
            Neutro,
            DestroAvanti,
            SinistroAvanti
        }
    }
}
