using UnityEngine;

namespace CalveNor.TalviDex.MathGame
{
    /// <summary>
    /// La scelta della modalità: in quella cooperativa, quale giocatore tocca per primo
    /// </summary>
    public class ModeSelectionUI : MonoBehaviour
    {
        public bool isPlayerFirstTap;
    }
}
