using UnityEngine;

namespace CalveNor.TalviDex.Pool
{
    /// <summary>
    /// Le regole della modalità di biliardo: ogni palla colata nel tiro conta per il giocatore del suo colore
    /// </summary>
    public class GestorePoolMode : MonoBehaviour
    {
        public enum MODALITA_BILIARDO { Classico, Tecnico }

        //modalità della partita in corso (Tecnico: la freccia si colora con le soglie di potenza dei tiri)
        public static MODALITA_BILIARDO ModalitaTecnico;

        public MarkerPool MarkerCorrente;   //segno sul tavolo che sfuma quando si carica il tiro

        private ControllerPool controllerPool;

        /// <summary>
        /// Returns itself so setup can be chained. It must run before CheckRegole, which otherwise
        /// has no controller to count on.
        /// </summary>
        public GestorePoolMode Init(ControllerPool controller)
        {
            controllerPool = controller;
            return this;
        }

        public void CheckRegole(GameObject pallaInBuca)
        {
            // The pocketed ball must carry a TagPallaBiliardo. A type other than red or blue adds
            // to neither per-turn count.
            switch (pallaInBuca.GetComponent<TagPallaBiliardo>().tipoPalla)
            {
                case TipoPallaBiliardo.ROSSA:
                    controllerPool.palleInBucaROSSEnelTurno++;
                    break;
                case TipoPallaBiliardo.BLU:
                    controllerPool.palleInBucaBLUnelTurno++;
                    break;
            }
        }
    }
}
