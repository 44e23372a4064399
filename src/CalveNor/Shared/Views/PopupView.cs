/*
 * Drives a popup's visibility and its open and close animations on the Animator of a wrapper
 * child, timing every wait in unscaled seconds. Open activates the GameObject and then runs the
 * open coroutine. Close runs the close coroutine, which stops at once when the close state is
 * already playing. A static helper wires buttons so that each click plays the click sound before
 * running its action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Shared.Constants;
using Shared.Extensions;
using Shared.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CalveNor.Shared.Views
{
    [RequireComponent(typeof(Canvas), typeof(CanvasGroup), typeof(GraphicRaycaster))]
    internal partial class PopupView : MonoBehaviour
    {
        /// <summary>
        /// Each name is passed to SetTrigger, so it must match an Animator trigger;
        /// closeAnimationStateName is also the state that isClosing tests as playing.
        /// </summary>
        [SerializeField] internal string openAnimationStateName;
        [SerializeField] internal string closeAnimationStateName;

        private protected Transform wrapperChild;
        private protected Animator wrapperAnimator;
        private protected CanvasGroup canvasGroup;

        /// <summary>
        /// While false, the open and close coroutines turn off raycast blocking during the
        /// animation.
        /// </summary>
        private protected bool moveOnOpenAndClose = false;
        
        internal bool opening { get; private set; }

        private bool hasCustomOpenOrCloseAnimation;
        
        internal HashSet<Type> visibleCurrencyViewTypes { get; private set; }
        internal HashSet<Type> currencyViewTypesWithAddButton { get; private set; }

        internal virtual bool hasCurrencyPanel => false;
        /// <summary>
        /// Uses activeSelf, so a popup counts as open even while a parent is inactive.
        /// </summary>
        internal bool isOpen => gameObject.activeSelf;
        internal bool isClosing => wrapperAnimator.AnimationPlaying(closeAnimationStateName);
        internal string popupName => GetType().ToString();
        
        private Action performButtonActionWhenOpen;

        internal virtual void Awake()
        {
            // Awake requires at least one child; the first child is the wrapper whose Animator
            // plays both animations.
            wrapperChild = transform.GetChild(0);
            wrapperAnimator = wrapperChild.GetComponent<Animator>();
            canvasGroup = GetComponent<CanvasGroup>();
        }

        private protected void SetVisibleCurrencyViewTypes(Type[] types)
        {
            // Each call replaces the whole set; a null array throws from the HashSet constructor.
            visibleCurrencyViewTypes = new HashSet<Type>(types);
        }

        private protected void SetCurrencyViewTypesWithAddButton(Type[] types)
        {
            currencyViewTypesWithAddButton = new HashSet<Type>(types);
        }

        internal virtual IEnumerator AnimateOpenCo()
        {
            // Unscaled waits keep the timing working while Time.timeScale is zero.
            yield return CoroutineUtils.WaitForUnscaledSeconds(0.05f);
            wrapperAnimator.enabled = true;
            wrapperAnimator.SetTrigger(openAnimationStateName);

            bool blockRaycastsWhenOpening = !moveOnOpenAndClose;
            if (blockRaycastsWhenOpening)
            {
                canvasGroup.blocksRaycasts = false;
            }

            var time = GetUnscaledAnimationLength();
            // The wrapper is set to half scale after the trigger is set and the animation length
            // has been read.
            wrapperChild.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            // The extra 0.04 seconds pads past the end of the animation before raycasts are
            // restored.
            yield return CoroutineUtils.WaitForUnscaledSeconds(time + 0.04f);

            if (blockRaycastsWhenOpening)
            {
                opening = false;
                canvasGroup.blocksRaycasts = true;
            }
        }
        
        internal virtual IEnumerator AnimateCloseCo()
        {
            // A second ClosePressed during the close animation therefore does not retrigger it.
            if (isClosing) yield break;

            if (!moveOnOpenAndClose)
            {
                canvasGroup.blocksRaycasts = false; // prevent animated closing from being interrupted
            }

            wrapperAnimator.enabled = true;
            wrapperAnimator.SetTrigger(closeAnimationStateName);

            var time = GetUnscaledAnimationLength();
            // The coroutine ends once the animation length has passed; it does not hide the
            // GameObject.
            yield return CoroutineUtils.WaitForUnscaledSeconds(time);
        }

        internal virtual void Open()
        {
            // The object is activated first because Unity cannot start a coroutine on an inactive
            // GameObject.
            SetVisible(true);
            StartCoroutine(AnimateOpenCo());
        }

        internal virtual void OpenFinished()
        {
        }

        internal virtual void Close()
        {
            StartCoroutine(AnimateCloseCo());
        }
        
        internal virtual void CloseFinished()
        {
        }

        public virtual void ClosePressed()
        {
            Close();
        }

        internal static void AddPopupButtonListener(Transform transform, Action action)
        {
            // The transform must carry a Button, or null is passed on to the overload below.
            var buttonComp = transform.GetComponent<Button>();
            AddPopupButtonListener(buttonComp, action);
        }
        
        internal static void AddPopupButtonListener(Button button, Action action)
        {
            button.onClick.AddListener(() =>
            {
                // The click sound plays before the action runs.
                AudioManager.Instance.InterfaceSound(Suoni.BtnClick);
                action();
            });
        }

        internal void SetVisible(bool visible)
        {
            gameObject.SetActive(visible);
        }
    }
}
