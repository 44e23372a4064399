/*
 * Holds one player's answer buttons and the button that player picked; AnimationController reads
 * selectedButton as a tween target. After a pick it dims and locks the other buttons, and it
 * restores all of them for the next round.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.MathGame
{
    public class ContainerAnimation : MonoBehaviour
    {
        [SerializeField] private AnimationController animationController;

        #region ButtonStatusManager

        public List<GameObject> buttonObjects;

        private List<GameObject> possibleChoicesButtons;

        [HideInInspector] public GameObject selectedButton;

        /// <param name="button"></param>
        public void SelectAndBlockOtherButtons(GameObject button)
        {
            // Nothing is dimmed while the answer containers are away from their anchors, so a pick
            // made during the tweens leaves the other buttons unchanged.
            if (animationController.AreAnswersInPlace())
            {
                foreach (var buttonObject in buttonObjects)
                {
                    if (!buttonObject.Equals(button))
                    {
                        LeanTween.alpha(buttonObject.gameObject.GetComponentInChildren<Image>().rectTransform, animationController.blockedButtonAlphaValue, 0.5f);
                        buttonObject.gameObject.GetComponent<CanvasGroup>().interactable = false;
                    }
                }
            }
        }

        #region RestartContainer

        public void ReleaseAndActivateButtons()
        {
            // Attiva i pulsanti
            var canvasGroups = GetComponentsInChildren<CanvasGroup>().ToList();
            // GetComponentsInChildren also returns this object's own CanvasGroup if it has one.
            // Each group's first Image is faded back to alpha 1 over 0.5 seconds, and the group is
            // made fully opaque and clickable at once.
            if (canvasGroups.Count == 0) return;
            foreach (var button in canvasGroups)
            {
                LeanTween.alpha(button.gameObject.GetComponentInChildren<Image>().rectTransform, 1f, 0.5f);
                button.alpha = 1;
                button.interactable = true;
            }
        }

        #endregion

        #endregion
    }
}
