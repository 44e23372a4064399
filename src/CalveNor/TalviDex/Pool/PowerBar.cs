using UnityEngine;

namespace CalveNor.TalviDex.Pool
{
    /// <summary>
    /// La barra di colpo: mentre il dito carica il tiro si allunga con la sua potenza, al rilascio torna vuota
    /// </summary>
    public class PowerBar : MonoBehaviour
    {
        public ControllerPool controllerPool;
        public Touchable touchable;

        /// <summary>
        /// Vuota la barra e la collega al dito sul tavolo
        /// </summary>
        public void Inizializza()
        {
            Riempi(0);
            // The fill is power over maximum power, or 0 when not charging. For example, 6 of 10
            // scales the bar to 0.6.
            touchable.actionMove += tocco => Riempi(controllerPool.isCaricando ? controllerPool.potenzaLancio / controllerPool.potenzaMassima : 0);
            touchable.actionUp += tocco => Riempi(0);
        }

        private void Riempi(float potenza)
        {
            // Only x scales, so the bar grows from its pivot.
            transform.localScale = new Vector3(potenza, 1, 1);
        }
    }
}
