namespace CalveNor.TalviDex.Rubasoldi
{
    using UnityEngine;

    /// <summary>
    /// Il giocatore del Rubasoldi: il controller gli chiede, quando un dito lascia il suo rampino, se questo fa l'animazione
    /// di presa (e sparisce con essa) o torna libero sul tavolo
    /// </summary>
    public class GiocatoreRubasoldi : MonoBehaviour
    {
        public static GiocatoreRubasoldi istanza;

        [Tooltip("Il rampino lasciato dal dito fa l'animazione di presa e sparisce")]
        public bool animazionePresa;

        private void Awake()
        {
            // The last GiocatoreRubasoldi to wake becomes istanza, so with several in the scene
            // only that one is reached through it.
            istanza = this;
        }

        public bool AnimazionePresa()
        {
            return animazionePresa;
        }
    }
}
