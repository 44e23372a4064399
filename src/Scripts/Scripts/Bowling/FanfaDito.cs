using UnityEngine;

namespace CalveNor.TalviDex.Bowling
{
    /// <summary>
    /// Il dito che mostra come lanciare: becchiettivo è il punto dove trascinare la palla
    /// </summary>
    public class FanfaDito : MonoBehaviour
    {
        public Transform becchiettivo;
    }
}
