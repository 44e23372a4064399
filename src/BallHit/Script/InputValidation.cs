/*
 * Rotation is always allowed when canRotate is set; otherwise it is allowed only while the
 * EventSystem reports the pointer (id -1 with no touches, 0 with touches) over a UI object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CalveNor.TalviDex.BallHit
{
    public class InputValidation : MonoBehaviour
    {
        public bool canRotate;
        public bool RotateValidation()
        {
            if (canRotate)
                return true;
            else return (EventSystem.current.IsPointerOverGameObject() && EventSystem.current.IsPointerOverGameObject(Input.touches.Length == 0 ? -1 : 0));
        }
    }
}
