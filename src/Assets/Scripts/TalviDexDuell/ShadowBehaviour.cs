/*
 * Keeps this object at the same world offset from a parent transform. The offset is measured once
 * in Start, so only the parent's position is followed.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Duell
{
    public class ShadowBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Transform _parentTransform;

        private Vector3 _positionOffset;

        private void Start()
        {
            _positionOffset = transform.position - _parentTransform.position;
        }

        private void Update()
        {
            transform.position = _parentTransform.position + _positionOffset;
        }
    }
}
