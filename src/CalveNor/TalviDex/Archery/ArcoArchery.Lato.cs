using System.Collections;
using UnityEngine;
using static Swipe;

namespace CalveNor.TalviDex.Archery
{
    public partial class ArcoArchery
    {
        [Header("Opzioni lato")]
        public bool latoDestro; // l'arco del lato destro è del Blu
        public ControllerArchery controller2; // i controlli del lato destro
        public ArcoArchery astante;
        public Swipe swipeControls;

        private void Awake()
        {
            AssegnaSorgenti();
        }

        // Funzione che dà agli effetti sonori le clip di quest'arco
        private void AssegnaSorgenti()
        {
            // Static fields: when several bows run Awake, the last one's clips win.
            SoundEffects.suoniFrecciaLanciata = suonoFrecciaLanciata;
            SoundEffects.suonoCordaVuota = suonoCordaVuota;
        }

        // Coroutine che rilascia il tocco quando non ci sono più eccezioni né finestre aperte
        private IEnumerator ReleaseAspetta(Tocco tocco)
        {
            // Checked once per frame; the release happens on the first frame where neither
            // condition holds.
            while (existException || finestreAperte != 0)
                yield return null;
            OnRelease(tocco);
        }
    }
}
