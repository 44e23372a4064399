using UnityEngine;

namespace CalveNor.TalviDex.Pittura
{
    public class PitturaPowerUp : MonoBehaviour
    {
        public TipoPowerUp tipoPowerUp;
        public bool attivo;

        [Header("COMPONENT")] 
        public ControllerPittura controller;
        public SpriteRenderer spriteRenderer;
        public Sprite spriteVelocita;
        public Sprite spriteIngrandimento;
        public Sprite spriteBomba;
        
        public AudioClip suonoVelocita;
        public AudioClip suonoIngrandimento;
        public AudioClip suonoBomba;
        public AudioClip suonoCreato;

        [ButtonInspector(nameof(CreaVelocita))] [SerializeField] private bool inspector_bottone_16;
        [ButtonInspector(nameof(CreaIngrandimento))] [SerializeField] private bool inspector_bottone_12;
        [ButtonInspector(nameof(CreaBomba))] [SerializeField] private bool inspector_bottone_143;

        #region Private

        void CreaVelocita()
        {
        }
        
        void CreaIngrandimento()
        {
        }
        
        void CreaBomba()
        {
        }

        #endregion
        
        #region Public

        public void Crea(TipoPowerUp tipo)
        {
        }

        public void Raccolto(Giocatore giocatore)
        {
        }

        #endregion

        public enum TipoPowerUp
        {
            Velocita,
            Ingrandimento,
            Bomba
        }
    }
}
