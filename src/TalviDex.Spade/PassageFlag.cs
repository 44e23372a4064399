using UnityEngine;

namespace CalveNor.TalviDex.Spade
{
    /// <summary>
    /// Un segno sull'oggetto per chi lo incontra: un pezzo della lama di una spada rotta ha flag -1
    /// </summary>
    public class PassageFlag : MonoBehaviour
    {
        public int flag;
    }
}
