using UnityEngine;

namespace CalveNor.TalviDex.MathGame
{
    /// <summary>
    /// I numeri di un compito: il risultato, se è del Blu, e i numeri di ogni giocatore che si animano quando il tempo sta per finire
    /// </summary>
    public class NumController : MonoBehaviour
    {
        public RectTransform result;
        public bool blueResult;
        public Animator blueNumbers;
        public Animator redNumbers;
    }
}
