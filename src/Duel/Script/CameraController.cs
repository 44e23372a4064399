/*
 * Shakes the camera by rotating it -7 degrees about its local forward axis over 0.72 seconds, with
 * a loop count of 2.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Duell
{
    public class CameraController : MonoBehaviour
    {
        #region Public methods

        public void ShakeCamera()
        {
            LeanTween.rotateAroundLocal(gameObject, Vector3.forward, -7, 0.72f).setLoopCount(2).setEase(LeanTweenType.linear);
        }
        
        #endregion
    }
}
