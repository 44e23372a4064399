/*
 * Adds a click sound, a pressed/released child swap, click debouncing and global button blocking
 * to a Unity Button. Each instance derives its interactable state from two things. One is a static
 * stack of whitelist sets shared by every instance: an empty stack means no restriction, otherwise
 * only buttons in the top set qualify. The other is the instance's own blockedUntil time.
 * DisableButtons and WhitelistButtons push a layer and RestoreButtons pops one, so they are meant
 * to be called in pairs. When the stack goes from empty to one layer every instance is blocked for
 * 0.15 s, and when it empties again all blocks are cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CalveNor.Shared.View
{
    /// <summary>
    /// Un componente da aggiungere ad un bottone per personalizzarlo.
    /// Un componente ButtonExtension aggiunto ad un bottone permette di:
    /// - Editare il suon associato al bottone.
    /// - Editare il volume del suono.
    /// - Evidenziare uno dei due figli del bottone a seconda se il bottone è premuto o no.
    /// </summary>
    internal class ButtonExtension : MonoBehaviour
    {
        internal event Action OnPressed;
        [SerializeField] internal AudioClip clickSound;
        [SerializeField] internal float clickVolume;
        internal bool allowFastClicks;
        private Transform activeChild;
        private Transform inactiveChild;
        private Button button;
        /// <summary>
        /// Pushed by DisableButtons when no layer exists; WhitelistButton compares against it by
        /// reference and swaps it for a fresh set instead of adding to it.
        /// </summary>
        private static readonly HashSet<Button> EMPTY_BUTTONS_HASHSET = new HashSet<Button>();
        private bool flipActive;
        private static Stack<HashSet<Button>> whitelistedButtonsStack = new Stack<HashSet<Button>>();
        /// <summary>
        /// Time.time before which the button is not interactable; 0 means no block.
        /// </summary>
        private float blockedUntil;
        /// <summary>
        /// Last state written by UpdateInteractable; Update compares against it to refresh only on
        /// change.
        /// </summary>
        private bool previousInteractable;

        public void Awake()
        {
            activeChild = null;
            inactiveChild = null;
            OnPressed = null;
            if (transform.childCount > 0)
            {
                // Child 0 is shown while pressed and child 1 while released, and both are hidden
                // while not interactable.
                activeChild = transform.GetChild(0);
            }
            if (transform.childCount > 1)
            {
                inactiveChild = transform.GetChild(1);
            }

            button = GetComponent<Button>();
            if (button == null)
            {
                // Without a Button the object is deactivated, so Start and Update, which use
                // button, do not run while it stays inactive.
                gameObject.SetActive(false);
            }
        }

        private protected void Start()
        {
            UpdateInteractable();
            // Press feedback is wired only when both children exist; a single child stays hidden
            // because flipActive is never set.
            if ((activeChild != null) && (inactiveChild != null))
            {
                var trigger = gameObject.AddComponent<EventTrigger>();
                var entry = new EventTrigger.Entry()
                {
                    eventID = EventTriggerType.PointerDown
                };
                entry.callback.AddListener(e =>
                {
                    flipActive = true;
                    UpdateInteractable();
                });
                trigger.triggers.Add(entry);
                entry = new EventTrigger.Entry()
                {
                    eventID = EventTriggerType.PointerUp
                };
                entry.callback.AddListener(e =>
                {
                    flipActive = false;
                    UpdateInteractable();
                });
                trigger.triggers.Add(entry);
            }
            button.onClick.AddListener(ButtonPressed);
        }
        private protected void Update()
        {
            // Polled every frame because stack changes and the expiry of blockedUntil raise no
            // callback; with blockedUntil 3.5, the state is false at Time.time 3.49 and true at
            // 3.5, which triggers one refresh.
            bool interactable = (whitelistedButtonsStack.Count == 0 || whitelistedButtonsStack.Peek().Contains(button)) && (Time.time >= blockedUntil);
            if (previousInteractable != interactable)
            {
                UpdateInteractable();
            }
        }
        private void UpdateInteractable()
        {
            previousInteractable = (whitelistedButtonsStack.Count == 0 || whitelistedButtonsStack.Peek().Contains(button)) && (Time.time >= blockedUntil);
            bool interactable = previousInteractable;
            button.interactable = interactable;
            if (activeChild != null)
            {
                activeChild.gameObject.SetActive(flipActive && interactable);
            }
            if (inactiveChild != null)
            {
                inactiveChild.gameObject.SetActive((!flipActive) && interactable);
            }
        }

        internal static void RestoreButtons()
        {
            // An unmatched restore with no layer is ignored.
            if (whitelistedButtonsStack.Count == 0)
            {
                return;
            }
            whitelistedButtonsStack.Pop();
            if (whitelistedButtonsStack.Count == 0)
            {
                // Only emptying the stack clears blocks, and clearing every blockedUntil also
                // cancels any running 0.5 s click debounce.
                var buttonExtensions = FindObjectsOfType<ButtonExtension>();
                foreach (var ext in buttonExtensions)
                {
                    ext.blockedUntil = 0f;
                    ext.UpdateInteractable();
                }
            }
        }
        internal static void DisableButtons()
        {
            HashSet<Button> whitelistedButtons;
            if (whitelistedButtonsStack.Count > 0)
            {
                // A nested disable pushes the same set object as the layer below, so buttons
                // already whitelisted stay usable and later WhitelistButton calls affect both
                // layers.
                whitelistedButtons = whitelistedButtonsStack.Peek();
            }
            else
            {
                whitelistedButtons = EMPTY_BUTTONS_HASHSET;
                var buttonExtensions = FindObjectsOfType<ButtonExtension>();
                foreach (var ext in buttonExtensions)
                {
                    // Entering the first layer blocks every instance for 0.15 s, including those
                    // the new layer allows.
                    ext.blockedUntil = Time.time + 0.15f;
                    ext.UpdateInteractable();
                }
            }
            whitelistedButtonsStack.Push(whitelistedButtons);
        }
        internal static void WhitelistButtons(Transform transform)
        {
            HashSet<Button> whitelistedButtons;
            if (whitelistedButtonsStack.Count > 0)
            {
                // Copied so buttons added for this layer do not reach the layer below once it is
                // popped.
                whitelistedButtons = new HashSet<Button>(whitelistedButtonsStack.Peek());
            }
            else
            {
                whitelistedButtons = new HashSet<Button>();
                var buttonExtensions = FindObjectsOfType<ButtonExtension>();
                foreach (var ext in buttonExtensions)
                {
                    ext.blockedUntil = Time.time + 0.15f;
                    ext.UpdateInteractable();
                }
            }
            whitelistedButtonsStack.Push(whitelistedButtons);

            // GetComponentsInChildren without includeInactive skips inactive children, so buttons
            // under inactive objects are not whitelisted here.
            var allButtons = transform.GetComponentsInChildren<Button>();
            for (int n = 0; n < allButtons.Length; n++)
            {
                whitelistedButtons.Add(allButtons[n]);
            }
        }
        internal static void WhitelistButton(Button button)
        {
            // With no layer nothing is restricted, so the call does nothing.
            if (whitelistedButtonsStack.Count > 0)
            {
                if (whitelistedButtonsStack.Peek() == EMPTY_BUTTONS_HASHSET)
                {
                    whitelistedButtonsStack.Pop();
                    whitelistedButtonsStack.Push(new HashSet<Button>());
                }
                whitelistedButtonsStack.Peek().Add(button);
            }
        }
        private void ButtonPressed()
        {
            if (whitelistedButtonsStack.Count > 0)
            {
                var whitelistedButtons = whitelistedButtonsStack.Peek();
                // A click from a button outside the top layer is dropped without sound or event.
                if (whitelistedButtons.Contains(button) is false)
                {
                    return;
                }
            }
            // allowFastClicks bypasses the debounce; otherwise a click at 2.0 s blocks the button,
            // and makes it non-interactable, until 2.5 s.
            if (Time.time >= blockedUntil || allowFastClicks)
            {
                blockedUntil = Time.time + 0.5f;
                UpdateInteractable();
                if (clickSound != null)
                {
                    AudioManager.Instance.Play(clickSound, volume: clickVolume);
                }
                OnPressed?.Invoke();
            }
        }
    }
}
