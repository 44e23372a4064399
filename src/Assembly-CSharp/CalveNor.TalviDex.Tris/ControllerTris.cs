using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.Tris
{
    public class ControllerTris : ControllerLivello
    {
        public override void Start()
        {
           
        }

        public override void Inizializza()
        {
           
        }

        private void Inizia()
        {
           
        }

        private void Update()
        {
           
        }

        public void RiempiCella(int numeroCella, ControllerTris.TipoTris tipoTris)
        {
           
        }

        public int ControllaSeVinto(Giocatore giocatore)
        {
            return 0;
        }

        public bool ControllaSePareggio()
        {
            return false;
        }

        public void VittoriaTris(Giocatore giocatore, int triplettaVittoria)
        {
           
        }

        public void CambiaTurno()
        {
            
        }

        private bool IsGrigliaPiena()
        {
            return false;
        }

        public void TurnoCPU()
        {
           
        }

        public int ControllaSePuoiVincere()
        {
            return 0;
        }

        public int ControllaSePuoiBloccare()
        {
            return 0;
        }

        public int MettilaDoveVuoi()
        {
            return 0;
        }

        public void Resetta()
        {
           
        }

        public ControllerTris()
        {
        }

        [Serializable]
        public class Cella
        {
            public ControllerTris.TipoTris contenuto;

            public int indiceCella;
        }

        [Serializable]
        public class Tripletta
        {
            public bool IsVinto(Giocatore giocatore)
            {
                return false;
            }

            public int PuoVincere(Giocatore giocatore)
            {
                return 0;
            }

            public int PuoBloccare(Giocatore giocatore)
            {
                return 0;
            }

            private ControllerTris controllerLivello;

            public int indice;

            public ControllerTris.Cella[] celle;
        }

        public enum TipoTris
        {
            VUOTO,
            X,
            O
        }

        [SerializeField]
        public Transform[] posizioniGriglia;

        [SerializeField]
        public PoolSystem pool_X;

        [SerializeField]
        public PoolSystem pool_O;

        [SerializeField]
        public Transform trisTransform;

        [SerializeField]
        public Transform containerSegni;

        [SerializeField]
        public AudioClip suonoSegno;

        [SerializeField]
        public AudioClip suonoRigaBianca;

        [SerializeField]
        public GameObject[] righeBianche;

        [SerializeField]
        public ControllerTris.Tripletta[] tripletteDaControllare;

        private Tween tweenColore;

        private Camera telecamera;

        public List<GameObject> listaSegni;

        [SerializeField]
        public float tempoAttesa;

        [SerializeField]
        private bool inspector_bottone_35;

        [SerializeField]
        public Giocatore turno;

        [SerializeField]
        public ControllerTris.Cella[] griglia;
    }
}
