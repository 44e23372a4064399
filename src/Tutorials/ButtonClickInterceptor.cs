using System;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.TapMatch.Tutorials {
    internal class ButtonClickInterceptor {
        private Button button;
        private Action<ButtonClickInterceptor> clickHandler;
        private Button.ButtonClickedEvent oldListeners;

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
