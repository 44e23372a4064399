using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.Camaleonti
{
    public class Camaleonte : MonoBehaviour
    {
        [Header("Settings robot acceleration")]
            public float velocitaColpo; //Velocità nello spostamento dell'animazione del colpo
            public AnimationCurve curvaColpo; //Curva della velocità del colpo
            public float velocitaRitrarre; //Velocità nello spostamento dell'animazione della lingua che si ritrarre
            public AnimationCurve curvaRitrarre; //Curva della velocità del colpo della lingua che si ritrarre
            [Header("Settings")][ReadOnly] public bool canLick; //Nel caso la lingua lecca, intanto non ascoltare gli eventi
            [ReadOnly] public int tentativi; //Tentativi
        [Header("Riferimenti")]
            public Corda lingua;
            public GameObject mesh;
            public AudioClip suonoSlurp; 
            public PartiDaColorare scriptColoraParti; 
            public ControllerCamaleonti controller;
            public LibellulaCamaleonte libellula;
            public Transform testa;
            public Transform iride;
            public Transform pupilla ;
            public Transform irideDestra;
            public Transform pupillaDestra;
            public AudioClip suonoSchiocco;
            public Transform posizioneFinaleLingua;
            public Transform posizioneInizialeLingua;
            public Transform posizioneFuori;
            public Touchable triggerTouchable;
       
        private Vector3 posizioneDentro; //posizioneFinaleLingua
        private bool isLinguaFuori = false; //Considera che di base non è uscita
        private float timerFrequenzaCPU = 0f; //var dove salvo il tiempo speso dalla partenza del micro

        // Start is called before the first frame update
        void Start()
        {
            // The start point is put on the end point, so the tongue begins fully retracted.
            posizioneInizialeLingua.transform.position = posizioneFinaleLingua.transform.position;
            posizioneDentro = posizioneFinaleLingua.transform.position;
            triggerTouchable.actionDown += OnPress;
        }

        // Update is called once per frame
        void Update()
        {
            if (isLinguaFuori) //Orienta la lingua verso la sua estremità
            {
                // Atan2(dx, dz) is the yaw from +z around the up axis, so the tongue turns only in
                // the horizontal plane.
                lingua.transform.rotation = Quaternion.AngleAxis
                            (Mathf.Atan2(lingua.puntoFinale.transform.position.x - lingua.puntoIniziale.transform.position.x, lingua.puntoFinale.transform.position.z - lingua.puntoIniziale.transform.position.z) * Mathf.Rad2Deg
                            , Vector3.up);

                //La punta della lingua arriva sulla libellula: è presa
                if (libellula.isAttiva && Vector3.Distance(lingua.puntoFinale.position, libellula.transform.position) <= libellula.raggio)
                {
                    // Cleared first, so a single shot can catch the dragonfly only once. Removing
                    // Esci keeps the miss path from running as well.
                    libellula.isAttiva = false;
                    lingua.OnPoint -= Esci;
                    Colpisci(libellula.transform.position);
                }
            }

            //La libellula è in bocca: finito di ingoiarla la bocca schiocca ed è presa
            if (controller.isColpito)
            {
                // Reset to zero in Ingoia, so the snap comes timerIngoio seconds after the swallow
                // starts.
                controller.delaySchiocciata += Time.deltaTime;
                if (controller.delaySchiocciata >= controller.timerIngoio)
                {
                    controller.isColpito = false;
                    AudioManager.instance.Play(suonoSchiocco);
                    controller.PrendiLibellula();
                }
            }

            //La CPU fa il camaleonte: tira la lingua a intervalli, mirando alla libellula con la sua precisione
            if (canLick && controller.CPU && controller.turnoCamaleonte == Giocatore.Blu)
            {
                timerFrequenzaCPU += Time.deltaTime;
                // Lerps from y to x, so a higher difficulty gives a shorter wait. With (1, 3) and
                // difficulty 0.5 the CPU licks every 2 seconds.
                if (timerFrequenzaCPU >= Mathf.Lerp(controller.intervalloFrequenzaCPU.y, controller.intervalloFrequenzaCPU.x, controller.difficoltaCalcolata))
                {
                    timerFrequenzaCPU = 0f;
                    float precisione = Mathf.Lerp(controller.intervalloPrecisioneCPU.x, controller.intervalloPrecisioneCPU.y, controller.difficoltaCalcolata);
                    // The aim is off by up to 2 * raggio * (1 - precisione) in x and y. Precision
                    // 1 aims dead on; precision 0 can land outside the catch radius.
                    Vector3 mira = libellula.transform.position + (Vector3)(UnityEngine.Random.insideUnitCircle * libellula.raggio * 2f * (1f - precisione));
                    OnPress(new Tocco(Camera.main.WorldToScreenPoint(mira), 0f));
                }
            }
        }

        /// <summary>
        /// In base a settaggi possibili (Come durata e distance) apre la lingua
        /// </summary>
        public void Entra()
        {
            // Further taps are refused until Esci gives them back.
            controller.canTap = false;

            //Settaggi lingua
            lingua.duration = (
                tentativi == 1 ? controller.tempoLingua :
                tentativi == 2 ? controller.tempoRidotto.x:
                controller.tempoRidotto.y
                );
            lingua.lerpPoint = posizioneFinaleLingua;
            lingua.LinkToVelocity = false;
            lingua.forwardMode = true;

            //Settaggi testa
            testa.LookAt(controller.transform.position);

            //La lingua è fuori
            isLinguaFuori = true;
        }

        public void Esci()
        {
            // Esci is unhooked as soon as it runs, so a shot takes the miss path at most once.
            lingua.OnPoint -= Esci;
            controller.canTap = true;
            // The handle is kept on the controller. The coroutine waits the tongue duration and
            // then counts a miss.
            controller.cowritingSbagliato = StartCoroutine(controller.ChiudeQuandoNonCattura());
            lingua.lerpPoint = posizioneInizialeLingua;
            isLinguaFuori = false;
        }

        public void Colpisci(Vector3 posizione)
        {
            StartCoroutine(ColpisciCoroutine(posizione));
        }

        IEnumerator ColpisciCoroutine(Vector3 posizione)
        {
            // A catch clears the attempts, so the next shot uses tempoLingua again.
            tentativi = 0;
            lingua.duration = lingua.duration / 3; //Velocizzo l'uscita della lingua per simulare un colpo
            // Ingoia is hooked only from the next frame on.
            yield return null;

            // Removing before adding keeps Ingoia from being subscribed twice.
            lingua.OnPoint -= Ingoia;
            lingua.OnPoint += Ingoia;
        }

        public void OnPress(Tocco tocco)
        {
            //Tira chi fa il camaleonte: il dito, o la CPU da script quando il camaleonte è suo
            if (canLick && controller.canTap && (tocco.isFromScript || !controller.CPU || controller.turnoCamaleonte == Giocatore.Rosso))
            {
                //La lingua parte verso il punto toccato, sul piano della libellula
                canLick = false;
                tentativi++;
                Ray raggio = Camera.main.ScreenPointToRay(tocco.posizione);
                // The plane faces back along the ray, so the ray always meets it. The target lies
                // at the dragonfly's depth under the tap.
                new Plane(-raggio.direction, libellula.transform.position).Raycast(raggio, out float distanza);
                posizioneFinaleLingua.position = raggio.GetPoint(distanza);
                Entra();
                // Removing before adding keeps Esci from being subscribed twice across shots.
                lingua.OnPoint -= Esci;
                lingua.OnPoint += Esci;
            }
        }

        void Ingoia()
        {
            lingua.OnPoint -= Ingoia;
            isLinguaFuori = false;
            lingua.transform.rotation = Quaternion.AngleAxis
                            (Mathf.Atan2(lingua.puntoFinale.transform.position.x - lingua.puntoIniziale.transform.position.x, lingua.puntoFinale.transform.position.z - lingua.puntoIniziale.transform.position.z) * Mathf.Rad2Deg
                            , Vector3.up);

            // Reeling in takes timerIngoio, the same wait Update uses before the snap, so the snap
            // plays as the tongue comes home.
            lingua.duration = controller.timerIngoio;
            lingua.forwardMode = false;
            lingua.onTime = true;
            controller.delaySchiocciata = 0f;
            controller.isColpito = true;
            AudioManager.instance.Play(suonoSlurp);
        }
    }
}
