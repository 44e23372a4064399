/*
 * Drives a transform's z rotation through a list of RotatorInfo stages, and separately eases its y
 * angle back to zero. RotateRoutine runs as a coroutine on the Trunk component of the same object.
 * When it reaches the end of the list, it hands Trunk a fresh copy of itself, so the stages repeat
 * until Trunk stops the coroutine. The shared speed field carries the current speed across stages
 * and across those restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.KnifeHit
{
    [System.Serializable]
    public partial class Rotator
    {
        public List<RotatorInfo> rotator;
        public float transitionDuration;

        [HideInInspector] public float speed;

        public IEnumerator RotateRoutine(Transform tf)
        {
            for (int i = 0; i < rotator.Count; i++)
            {
                RotatorInfo info = rotator[i];
                float timer = 0;
                // Each stage eases from the speed the previous stage ended at.
                float from = speed;

                while (timer < info.duration)
                {
                    timer += Time.deltaTime;
                    // The blend runs over transitionDuration, not the stage duration. With
                    // transitionDuration 0.5, the target speed is reached after 0.5 s, and Lerp's
                    // clamping then holds it at info.speed for the rest of the stage.
                    speed = Mathf.Lerp(from, info.speed, timer / transitionDuration);
                    // speed is in degrees per second, and multiplying by deltaTime makes the turn
                    // per frame depend on elapsed time rather than frame rate.
                    tf.Rotate(0, 0, speed * Time.deltaTime);
                    yield return null;
                }

                yield return null;
            }

            StartRotationRoutine(tf);
        }

        public IEnumerator EndRotationRoutine(Transform tf)
        {
            float step = 180 / Mathf.Sign(0 - tf.rotation.eulerAngles.y);
            float timer = 0;
            float currentSpeed = 0;

            while (tf.rotation.eulerAngles.y > 1f && tf.rotation.eulerAngles.y < 359)
            {
                timer += Time.deltaTime;
                currentSpeed = Mathf.Lerp(0, step, timer / transitionDuration);
                tf.Rotate(0, currentSpeed, 0);
                yield return null;
            }

            // The loop stops within about 1 degree of zero, and this subtracts the remaining y
            // angle to land on 0.
            tf.Rotate(0, -tf.rotation.eulerAngles.y, 0);
        }

        /// <summary>
        /// Fa girare il tronco tf con le velocità della lista, da capo
        /// </summary>
        public void StartRotationRoutine(Transform tf)
        {
            // Trunk stores the routine it is given, which replaces the reference EndGame stops.
            tf.GetComponent<Trunk>().StartRotation(RotateRoutine(tf));
        }
    }
}
