// Stand-in for SKUnityToolkit's LeanTween coroutines (SKUnityToolkit, the studio's Unity toolkit): tweens run as coroutines that the caller starts.
using System;
using System.Collections;
using UnityEngine;

namespace SKUnityToolkit
{
    public static class LeanTween
    {
        // Over "duration" seconds hands "setter" the object's transform and "to" times the curve's value at the elapsed share of the time.
        public static IEnumerator scale3D(GameObject gameObject, Vector3 to, float duration, Action<Transform, Vector3> setter, AnimationCurve curve)
        {
            var transform = gameObject.transform;
            float elapsed = 0f;
            while (elapsed < duration)
            {
                if (transform == null) yield break;
                setter(transform, to * curve.Evaluate(elapsed / duration));
                yield return null;
                elapsed += Time.deltaTime;
            }
            if (transform != null) setter(transform, to * curve.Evaluate(1f));
        }

        // For "duration" seconds moves the object by a random offset of up to "strength" on each axis every frame, then puts it back.
        public static IEnumerator shake(GameObject gameObject, float duration, Vector3 strength)
        {
            var transform = gameObject.transform;
            var origin = transform.localPosition;
            float elapsed = 0f;
            while (elapsed < duration)
            {
                if (transform == null) yield break;
                transform.localPosition = origin + new Vector3(
                    UnityEngine.Random.Range(-strength.x, strength.x),
                    UnityEngine.Random.Range(-strength.y, strength.y),
                    UnityEngine.Random.Range(-strength.z, strength.z));
                yield return null;
                elapsed += Time.deltaTime;
            }
            if (transform != null) transform.localPosition = origin;
        }
    }
}
