using UnityEngine;

namespace CalveNor.TalviDex.BlockPuzzle
{
    /// <summary>
    /// Lo sfondo in uso nel livello, che il controller scala sulla griglia
    /// </summary>
    public class BackgroundAttivo : MonoBehaviour
    {
        /// <summary>
        /// CreateGrid scales this on every difficulty except 0.
        /// </summary>
        public GameObject background_;
    }
}
