/*
 * A painting pickup that the controller places and shows with Crea, picking one of three types.
 * When a player collects it, Raccolto applies that type's effect to the player's roller and plays
 * its sound. It then hides the pickup and clears the controller's powerUpInCampo, so the
 * controller can count toward spawning the next one. The inspector buttons call Crea with a fixed
 * type.
 */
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
            Crea(TipoPowerUp.Velocita);
        }
        
        void CreaIngrandimento()
        {
            Crea(TipoPowerUp.Ingrandimento);
        }
        
        void CreaBomba()
        {
            Crea(TipoPowerUp.Bomba);
        }

        #endregion
        
        #region Public

        /// <summary>
        /// Il power-up compare in campo con la grafica del suo tipo
        /// </summary>
        public void Crea(TipoPowerUp tipo)
        {
            tipoPowerUp = tipo;
            // Any type other than Velocita or Ingrandimento shows the bomb sprite.
            spriteRenderer.sprite = tipo == TipoPowerUp.Velocita ? spriteVelocita
                : tipo == TipoPowerUp.Ingrandimento ? spriteIngrandimento : spriteBomba;
            attivo = true;
            gameObject.SetActive(true);
            AudioManager.Instance.Play(suonoCreato);
        }

        /// <summary>
        /// Il rullo del giocatore lo ha preso: ne ha l'effetto, e il campo resta senza power-up
        /// </summary>
        public void Raccolto(Giocatore giocatore)
        {
            // The player's colour picks the controller's red or blue roller.
            var rullo = (giocatore.colore == global::Giocatore.Rosso ? controller.rulloRosso : controller.rulloBlu).GetComponent<RulloPittura>();
            switch (tipoPowerUp)
            {
                case TipoPowerUp.Velocita:
                    rullo.MettiPowerUpVelocita();
                    AudioManager.Instance.Play(suonoVelocita);
                    break;
                case TipoPowerUp.Ingrandimento:
                    rullo.MettiPowerUpIngrandimento();
                    AudioManager.Instance.Play(suonoIngrandimento);
                    break;
                // Bomba, and any other value, end up here.
                default:
                    rullo.PowerUpBomba();
                    AudioManager.Instance.Play(suonoBomba);
                    break;
            }
            attivo = false;
            // While this flag is set, the controller's power-up timer does not advance. Clearing
            // it lets the timer, which was reset when this pickup appeared, count toward the next
            // spawn again.
            controller.powerUpInCampo = false;
            gameObject.SetActive(false);
        }

        #endregion

        /// <summary>
        /// The controller casts Random.Range(0, 3) to this type, so the integers 0, 1 and 2 map to
        /// these three values in this order.
        /// </summary>
        public enum TipoPowerUp
        {
            Velocita,
            Ingrandimento,
            Bomba
        }
    }
}
