/*
 * Reroutes a Button's clicks to a handler while keeping the button's original click event aside,
 * so it can be restored with Reset, fired with Invoke, or both with ResetAndInvoke.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.TapMatch.Tutorials {
    internal class ButtonClickInterceptor {
        private Button button;
        private Action<ButtonClickInterceptor> clickHandler;
        private Button.ButtonClickedEvent oldListeners;

        // the button's clicks go to the handler; its own listeners are kept aside
        internal ButtonClickInterceptor(Button button, Action<ButtonClickInterceptor> clickHandler)
        {
            this.button = button;
            this.clickHandler = clickHandler;
            oldListeners = button.onClick;
            // The whole event is swapped rather than cleared, so the saved object keeps every
            // original listener.
            button.onClick = new Button.ButtonClickedEvent();
            button.onClick.AddListener(ButtonClicked);
        }

        private void ButtonClicked()
        {
            clickHandler(this);
        }

        internal void Reset()
        {
            button.onClick = oldListeners;
        }

        internal void Invoke()
        {
            // Fires the original listeners without restoring them, so later clicks still go to the
            // handler.
            oldListeners.Invoke();
        }

        internal void ResetAndInvoke()
        {
            clickHandler = null;
            Reset();
            Invoke();
        }
    }
}
