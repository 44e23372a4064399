/*
 * Toggles personalized ads, keeping the state in PlayerPrefs under "personalized_ads_switch",
 * where 1 means on and 0 means off. OnEnable animates to the stored state in 0.1 s, and Pressed
 * plays a click and animates to the opposite state in 0.3 s. AnimateTo tweens the second child's
 * position and the colors of the first child's image and icon, and snaps the first child's height.
 * It then writes the state back to PlayerPrefs and User.instance.
 */
using CalveNor.Shared.Models;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.Menus
{
    public class TargetedAdsButton : MonoBehaviour
    {
        [SerializeField] private AudioClip suonoClick;

        /// <summary>
        /// The specularius background button.
        /// </summary>
        private Transform onChild;

        /// <summary>
        /// The real button.
        /// </summary>
        private Transform offChild;

        /// <summary>
        /// The background image.
        /// </summary>
        private Image onBackgroundImage;

        /// <summary>
        /// The check icon child transform
        /// </summary>
        private Transform onCheckIconChild;

        /// <summary>
        /// The background image colors.
        /// </summary>
        private Color[] backgroundColors = { new Color(1.000f, 0.235f, 0.165f), new Color(0.129f, 0.820f, 0.365f) };

        /// <summary>
        /// The check icon colors for true and false
        /// </summary>
        private Color[] checkIconColors = { new Color(0.421f, 0.019f, 0.019f), new Color(0.042f, 0.282f, 0.120f) };

        /// <summary>
        /// 0 : Specularius up | Normal down
        /// 1 : Specularius down | Normal up
        /// </summary>
        private Vector3[] localPositions = { new Vector3(0, 2f, 0), new Vector3(0, 5f, 0) };

        /// <summary>
        /// The on check icon image.
        /// </summary>
        private Image onCheckIconImage;

        public void Awake()
        {
            // Relies on the hierarchy order. Child 0 must have an Image and a child with an Image,
            // and child 1 is the part that moves.
            onChild = transform.GetChild(0);
            offChild = transform.GetChild(1);
            onBackgroundImage = onChild.GetComponent<Image>();
            onCheckIconChild = onChild.GetChild(0);
            onCheckIconImage = onCheckIconChild.GetComponent<Image>();
        }

        public void OnEnable()
        {
            // A missing key reads as 1, so the toggle starts on.
            var isOn = PlayerPrefs.GetInt("personalized_ads_switch", 1);
            if (isOn == 0)
            {
                // AnimateTo also saves, so every enable writes the stored value and calls
                // User.instance.Save even when nothing changed.
                AnimateTo(false, 0.1f);
            }
            else
            {
                AnimateTo(true, 0.1f);
            }
        }

        private void AnimateTo(bool isOn, float duration)
        {
            if (isOn == true)
            {
                // On state: the moving child tweens to y = 5 and the colors take index 1. Off
                // state: y = 2 and index 0.
                LeanTween.moveLocal(offChild.gameObject, localPositions[1], duration).setEaseOutQuad();
                LeanTween.color(onBackgroundImage.gameObject, backgroundColors[1], duration).setEaseOutQuad();
                LeanTween.color(onCheckIconImage.gameObject, checkIconColors[1], duration).setEaseOutQuad();
                // Only the y value is replaced, and without a tween, so this child jumps while its
                // x and z stay as they were.
                var onChildPosition = onChild.localPosition;
                onChildPosition.y = localPositions[0].y;
                onChild.localPosition = onChildPosition;
            }
            else
            {
                LeanTween.moveLocal(offChild.gameObject, localPositions[0], duration).setEaseOutQuad();
                LeanTween.color(onBackgroundImage.gameObject, backgroundColors[0], duration).setEaseOutQuad();
                LeanTween.color(onCheckIconImage.gameObject, checkIconColors[0], duration).setEaseOutQuad();
                var onChildPosition = onChild.localPosition;
                onChildPosition.y = localPositions[1].y;
                onChild.localPosition = onChildPosition;
            }
            // Stored after the tweens start, so the next Pressed call reads the new state.
            PlayerPrefs.SetInt("personalized_ads_switch", isOn ? 1 : 0);
            User.instance.targetedAds = isOn;
            User.instance.Save();
        }

        public void Pressed()
        {
            AudioManager.Instance.Play(suonoClick);
            var isOn = PlayerPrefs.GetInt("personalized_ads_switch", 1);
            // Reads the same key with the same default, then flips it, so 0 becomes on and
            // anything else becomes off.
            if (isOn == 0)
            {
                AnimateTo(true, 0.3f);
            }
            else
            {
                AnimateTo(false, 0.3f);
            }
        }
    }
}
