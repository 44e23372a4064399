/*
 * Holds one row of pop-it buttons and acts on all of them at once: Start gives each button a back
 * reference and its index in the row, EnableLine and DisableLine switch their toggles'
 * interactivity, and OnChangeTurn re-arms the unpopped ones.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.PopIt
{
    public class PopItLine : MonoBehaviour
    {
        [SerializeField] private GameObject buttonPrefab;
        public List<PopItButton> buttons;
        public List<PopItButton> poppedButtons;


        private void Start()
        {
            // Le bolle sanno la loro riga e il loro posto
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].parentLine = this;
                buttons[i].index = i;
            }
        }

        public void DisableLine()
        {
            foreach (PopItButton button in buttons)
            {
                button.toggle.interactable = false;
            }
        }

        public void EnableLine()
        {
            foreach (PopItButton button in buttons)
            {
                button.toggle.interactable = true;
            }
        }

        public void OnChangeTurn()
        {
            // Before the controller's start delay ends nothing is re-armed; after it, only buttons
            // whose toggle is off get settableFlag back, so popped buttons stay spent.
            if (PopItGameController.Instance.canStartPopping)
            {
                foreach (PopItButton button in buttons)
                {
                    if (!button.toggle.isOn)
                    {
                        button.settableFlag = true;
                    }
                }
            }
        }


    }

}
