using System;
using UnityEngine;

namespace CalveNor.TalviDex.Pool
{
    /// <summary>
    /// Il tavolo che riceve il dito: passa i tocchi del suo Touchable (il dito che si muove, tenuto premuto, rilasciato)
    /// a chi ascolta, finché gli ascoltatori non vengono tolti
    /// </summary>
    public class InputManager : Singleton<InputManager>
    {
        public Touchable touchable;

        public event Action<Tocco> onDrag;
        public event Action<Tocco> onKeep;
        public event Action<Tocco> onRelease;

        /// <summary>
        /// Collega i tocchi del Touchable agli ascoltatori
        /// </summary>
        public void Inizializza()
        {
            touchable.actionMove += tocco =>
            {
                // onKeep fires on every move callback, even while the finger is held still. onDrag
                // fires only when the finger actually moved.
                if (tocco.fase == TouchPhase.Moved) onDrag?.Invoke(tocco);
                onKeep?.Invoke(tocco);
            };
            touchable.actionUp += tocco => onRelease?.Invoke(tocco);
        }

        public void RemoveAllListeners()
        {
            // Only this class's listeners are cleared. The handlers hooked onto touchable stay and
            // forward to nobody.
            onDrag = null;
            onKeep = null;
            onRelease = null;
        }
    }
}
