/*
 * Holds serialized arrays of game buttons and games; HidePremiumBadges deactivates the second
 * child of each button's first child.
 */
using UnityEngine;
using CalveNor.Shared;

namespace CalveNor.TalviDex
{
    [ExecuteAlways]
    public class BottoneGiocoContainer : MonoBehaviour
    {
        [ReadOnly, SerializeField] internal BottoneGioco[] gameButtons;
        [ReadOnly, SerializeField] internal Gioco[] games;

        internal void HidePremiumBadges()
        {
            foreach (var button in gameButtons)
            {
                button.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            }
        }
    }
}
