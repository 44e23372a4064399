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
        }

        public void DisableLine()
        {
            foreach (PopItButton button in buttons)
            {
                button.button.interactable = false;
            }
        }

        public void EnableLine()
        {
            foreach (PopItButton button in buttons)
            {
                button.button.interactable = true;
            }
        }

        public void OnChangeTurn()
        {
            if (PopItGameController.Instance.canStartPopping)
            {
                foreach (PopItButton button in buttons)
                {
                    if (!button.isPopped)
                    {
                        button.settableFlag = true;
                    }
                }
            }
        }


    }

}
