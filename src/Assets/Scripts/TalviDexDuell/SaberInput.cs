/*
 * Relays a touch on the saber to any subscriber of OnTouched, and lets callers switch its 2D
 * collider on or off.
 */
using System;
using UnityEngine;

namespace CalveNor.TalviDex.Duell
{
    public class SaberInput : MonoBehaviour, ITouchable
    {
        [SerializeField]
        private Collider2D _collider;

        public Action OnTouched;

        public void SetColliderActive(bool active)
        {
            _collider.enabled = active;
        }

        public void Touch() => OnTouched?.Invoke();
    }
}
