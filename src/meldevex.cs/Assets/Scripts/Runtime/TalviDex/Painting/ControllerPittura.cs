using System;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CalveNor.TalviDex.Pittura
{
    public class ControllerPittura : ControllerLivello
    {
        [Header("PROPRIETA'")]
        [Range(0,1)] public float difficolta;
        public float durataPartita;
        [Range(0,100)] public float percentualePowerUpOgniSecondo = 10;
        public Vector2 limitiSogliaTempoPowerUp;
        public Color coloreRosso;
        public Color coloreBlu;
        public float tolleranza;
        
        [ReadOnly] public bool matchInCorso;
        [ReadOnly] public bool powerUpInCampo;
        public Box boxPowerUp;

        [Header("COMPONENTI")]
        public Transform rulloBlu;
        public Transform rulloRosso;
        
        public CameraDrawTexture scriptCheDisegna;
        public TextMeshPro scrittaSecondi;

        [ButtonInspector(nameof(AttivaPowerUp1))] [SerializeField] private bool inspector_bottone_10;
        [ButtonInspector(nameof(AttivaPowerUp2))] [SerializeField] private bool inspector_bottone_28;
        [ButtonInspector(nameof(DisattivaPowerUp1))] [SerializeField] private bool inspector_bottone_1;
        [ButtonInspector(nameof(DisattivaPowerUp2))] [SerializeField] private bool inspector_bottone_43;
        
        // Start is called before the first frame update
        public override void Start()
        {
        }

        public override void Inizializza()
        {
        }
        
        #region Private

        private void CompariPowerUp()
        {
        }
        
        private void GeneraTempoPowerUp()
        {
        }
        
        // Update is called once per frame
        void Update()
        {
        }

        #endregion
        
        #region Public

        public void OnDrawGizmos()
        {
        }

        public void ControllaColori()
        {
        }

        #endregion

        public Transform quadRenderTexture;
        public Camera telecamera;

        public float timer;
        public PitturaPowerUp powerUp;

        private float timerAggiornamento;
        
        [SerializeField] [ReadOnly] private float timerPowerUp;
        private int timerMatch;
        private float sogliaTempoPowerUp;
    }
}
