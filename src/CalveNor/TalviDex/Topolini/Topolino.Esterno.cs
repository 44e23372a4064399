using UnityEngine;

namespace CalveNor.TalviDex.Topolini
{
    public partial class Topolino
    {
        /// <summary>
        /// La direzione verso l'esterno del topo, lontano dalla zampa: in giù se guarda a destra, in su se guarda a sinistra
        /// (Update lo gira così sotto una zampa)
        /// </summary>
        Vector2 GetEsterno()
        {
            // The sign of the x scale sets the direction: positive (facing right) gives down,
            // negative gives up. Mathf.Sign returns 1 for zero.
            return Vector2.down * Mathf.Sign(myTrans.localScale.x);
        }

        /// <summary>
        /// Il dito della CPU (il Blu), col formaggio in gioco, tocca il topo Rosso e lo stordisce; il prossimo tocco arriva
        /// tanto prima quanto più è difficile
        /// </summary>
        void TocchiCPU()
        {
            CalcolaFrequenzaCPU();
            // Example: frequenzaCPU 2 and difficoltaCalcolataInversa 0.5 give a wait of 2 × 1.5 =
            // 3 seconds.
            timerCPU = frequenzaCPU * (1f + controller.difficoltaCalcolataInversa);
            GetComponent<Touchable>().Press();
        }
    }
}
