/*
 * Moves a computer-controlled hand in the basket game according to the scores in ControllerBasket.
 * While the controller's touchable is the ball, a timer runs, the hand glides toward
 * controller.posizioneGiusta, and PrendiPalla then schedules Lancia, which releases a Tocco on the
 * ball from the hand's screen position. Otherwise the hand returns to its start, faces
 * canestroRosso and releases any Tocco still held.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Basket
{
    public class CPU_Basket : MonoBehaviour
    {
        [Header("Riferimenti")]
        public ControllerBasket controller;
        public Camera telecamera;
        public Touchable touchablePalla;
        public Transform canestroRosso;

        private Transform myTrans;
        private Tocco tocco;
        /// <summary>
        /// Seconds the ball has been the controller's touchable; reset to zero each frame it is
        /// not.
        /// </summary>
        private float timerCanPrenderePalla;

        private Vector3 posizioneIniziale;

        [SerializeField, ReadOnly] bool pallaPresa = false;

        private float velocitaConCuiPrendePalla = 3;

        // Start is called before the first frame update
        void Start()
        {
            Inizializza();
        }

        public void Inizializza()
        {
            myTrans = transform;
            posizioneIniziale = myTrans.position;
        }

        // Update is called once per frame
        void Update()
        {
            if (controller.touchable == null)
                return;

            if (controller.touchable == touchablePalla)
            {
                timerCanPrenderePalla += Time.deltaTime;

                // Approach window: 3 s when punteggioBlu leads, 6 s when it trails, 4.1 s when
                // tied; when leading, the hand also moves at 6 units per second instead of 3.
                if (timerCanPrenderePalla < (IsInVantaggio() ? 3 : IsInSvantaggio() ? 6 : IsInPareggio() ? 4.1f : 5))
                    if (IsInVantaggio())
                        myTrans.position = Vector3.MoveTowards(myTrans.position, controller.posizioneGiusta, velocitaConCuiPrendePalla * 2f * Time.deltaTime);
                    else
                        myTrans.position = Vector3.MoveTowards(myTrans.position, controller.posizioneGiusta, velocitaConCuiPrendePalla * Time.deltaTime);

                myTrans.forward = Vector3.MoveTowards(myTrans.forward, Vector3.forward, 200 * Time.deltaTime);

                // Grab time follows the window at 4, 6.5 or 5 s, so in a tied game the hand stops
                // moving at 4.1 s and grabs at 5 s.
                if (timerCanPrenderePalla > (IsInVantaggio() ? 4 : IsInSvantaggio() ? 6.5f : 5) && !pallaPresa)
                    PrendiPalla();
            }
            else
            {
                //Non si fa la mano troppo in basso
                if (myTrans.position.y < posizioneIniziale.y)
                {
                    Vector3 pos = myTrans.position;
                    pos.y = posizioneIniziale.y;
                    myTrans.position = pos;
                }

                myTrans.position = Vector3.MoveTowards(myTrans.position, posizioneIniziale, 10f * Time.deltaTime);

                timerCanPrenderePalla = 0;

                if (pallaPresa)
                {
                    // Releasing and nulling the kept Tocco ends the last throw, so the next Lancia
                    // creates a new one.
                    if (tocco != null)
                    {
                        tocco.OnRelease();
                        tocco = null;
                    }
                    pallaPresa = false;
                }

                myTrans.forward = Vector3.MoveTowards(myTrans.forward, canestroRosso.position - myTrans.position, 200 * Time.deltaTime);
            }
        }

        private void PrendiPalla()
        {
            pallaPresa = true;

            // Invoke finds Lancia by its string name, so renaming that method stops the throw;
            // only a trailing score adds the 0.1 s delay.
            Invoke("Lancia", IsInVantaggio() ? 0f : IsInSvantaggio() ? 0.1f : 0f);
        }

        private void Lancia()
        {
            // The nested check means a Tocco is created only when none is held, whatever the
            // camera distance.
            if ((telecamera.transform.position - myTrans.position).magnitude < 100 || tocco == null)
                if (tocco == null) tocco = new Tocco();
            tocco.posizione = telecamera.WorldToScreenPoint(myTrans.position);

            // When punteggioBlu does not lead, the release point shifts 10 pixels left and 5 up in
            // screen space.
            if (!IsInVantaggio())
            {
                tocco.posizione.x += -10;
                tocco.posizione.y += 5;
            }

            // Il tiro: il tocco della mano lascia la palla
            tocco.touchable = touchablePalla;
            tocco.OnRelease();
        }

        private bool IsInVantaggio()
        {
            return controller.punteggioBlu > controller.punteggioRosso;
        }

        private bool IsInSvantaggio()
        {
            return controller.punteggioBlu < controller.punteggioRosso;
        }

        private bool IsInPareggio()
        {
            return controller.punteggioBlu == controller.punteggioRosso;
        }
    }
}
