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
            posizioneInizialeLingua.transform.position = posizioneFinaleLingua.transform.position;
            posizioneDentro = posizioneFinaleLingua.transform.position;
        }

        // Update is called once per frame
        void Update()
        {
            if (isLinguaFuori) //Orienta la lingua verso la sua estremità
            {
                lingua.transform.rotation = Quaternion.AngleAxis
                            (Mathf.Atan2(lingua.fine.transform.position.x - lingua.inizio.transform.position.x, lingua.fine.transform.position.z - lingua.inizio.transform.position.z)
                            , Vector3.up);
            }
        }

        /// <summary>
        /// In base a settaggi possibili (Come durata e distance) apre la lingua
        /// </summary>
        public void Entra()
        {
            controller.controllerLivello.isBloccato = true;

            //Settaggi lingua
            lingua.duration = (
                tentativi == 1 ? controller.tempoLingua :
                tentativi == 2 ? controller.tempoRidotto.X:
                controller.tempoRidotto.Y
                );
            lingua.lerpPoint = posizioneFinaleLingua;
            lingua.LinkToVelocity = false;

            //Settaggi testa
            testa.LookAt(controller.transform.position);

            //La lingua è fuori
            isLinguaFuori = true;
        }

        public void Esci()
        {
            if (VariableManager.fondamentale == "Realtà aumentata" &&
                VariableManager.secondario != "Difficoltà facile" &&
                VariableManager.secondario != "Difficoltà media" &&
                VariableManager.secondario != "Difficoltà difficile" && (GestoreTutorial.Instance == null || GestoreTutorial.Instance.varGenerali.isTutorialEnd) 
                && timerFrequenzaCPU <= controller.frequenzaMassima.X && 
                controller.controllerLivello.statoCorrente.Equals(ControllerCamaleonti.STATO_GIOCO.Inizio) && 
                controller.controllerLivello.isCPU && controller.controllerLivello.turno == ControllerCamaleonti.PLAYER_TURNO.TWO)
            {
                controller.controllerLivello.TelecameraTime(3f);
            }

            controller.controllerLivello.isBloccato = false;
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
            tentativi = 0;
            lingua.duration = lingua.duration / 3; //Velocizzo l'uscita della lingua per simulare un colpo
            yield return null;

            lingua.OnPoint -= Ingoia;
            lingua.OnPoint += Ingoia;
        }

        public void OnPress(Tocco tocco)
        {
            if (tocco.isFromScript || !GameState.Instance.IsPaused() || !(GameState.Instance.gameMode.Equals(GAMEMODES.Battle) || GameState.Instance.gameMode.Equals(GAMEMODES.Tutorial)) ||
                !ControllerCamaleonti.Instance.blockInput)
            {
                if (VariableManager.fondamentale == "Realtà aumentata")
                {
                    ControllerCamaleonti.Instance.controllerLivello.tintoDiEsterno.isBlocked = true;
                    ControllerCamaleonti.Instance.controllerLivello.livello.colourWhiteScreenInstance.isBlocked = true;
                }
            }
        }

        void Ingoia()
        {
            isLinguaFuori = false;
            lingua.transform.rotation = Quaternion.AngleAxis
                            (Mathf.Atan2(lingua.fine.transform.position.x - lingua.inizio.transform.position.x, lingua.fine.transform.position.z - lingua.inizio.transform.position.z)
                            , Vector3.up);

            lingua.duration = controller.timerIngoio;
            lingua.forwardMode = false;
            lingua.onTime = true;
            controller.delaySchiocciata = 0f;
            controller.isColpito = true;
            AudioManager.instance.Play(suonoSlurp);
        }
    }
}
