/*
 * Controls the spinning trunk. It publishes itself as a static instance, hosts the rotation
 * coroutine handed in by Rotator, attaches objects to itself, and runs the end-of-game spin and
 * the camera shake. Start caches the transform and then calls Setup, so GetTransform returns null
 * before Start has run. Setup resets the trunk position and wood rotation and records the camera's
 * rest position. EndGame stops the rotation, spins the trunk with LeanTween, and destroys its
 * children one per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.KnifeHit
{
    public class Trunk : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so a Trunk created later replaces the reference.
        /// </summary>
        public static Trunk instance;

        [SerializeField] private RectTransform trunk;
        [SerializeField] private Transform wood;
        [SerializeField] private Transform nextWood;
        public Transform knifeParent;
        [SerializeField] private Transform cam;
        private Vector3 originalCamPosition;

        private Transform tf;
        private IEnumerator rotateRoutine;
        private IEnumerator shakeRoutine;
        private float distanceToDisappear;

        private void Awake()
        {
            instance = this;
        }

        private void OnDestroy()
        {
            instance = null;

            if (rotateRoutine != null)
            {
                StopCoroutine(rotateRoutine);
            }
        }

        public Transform GetTransform()
        {
            return tf;
        }

        private void Start()
        {
            tf = transform;
            Setup();
        }

        /// <summary>
        /// Avvia la rotazione del tronco (la ferma EndGame)
        /// </summary>
        public void StartRotation(IEnumerator routine)
        {
            rotateRoutine = routine;
            StartCoroutine(rotateRoutine);
        }

        public void Parent(Transform t)
        {
            // Scale is reset before reparenting. The object is then placed 0.02 units below the
            // wood's world position.
            t.localScale = Vector3.one;
            t.SetParent(transform);

            Vector3 offset = new Vector3(0, 0.02f, 0);
            t.position = wood.position - offset;
        }

        public void Setup()
        {
            if (shakeRoutine != null)
            {
                StopCoroutine(shakeRoutine);
                shakeRoutine = null;
            }

            trunk.anchoredPosition = new Vector2(83f, 0);
            wood.rotation = Quaternion.identity;
            // Tremble offsets the camera from this stored position and returns it here.
            originalCamPosition = cam.localPosition;
        }

        public void EndGame()
        {
            if (rotateRoutine != null)
            {
                StopCoroutine(rotateRoutine);
                rotateRoutine = null;
            }

            StartCoroutine(EndGameRoutine());
        }

        public IEnumerator EndGameRoutine()
        {
            // The target is plus or minus 1440 degrees on z, four full turns, with the sign taken
            // from a cosine of the current rotation.
            Vector3 euler = new Vector3(0, 0, Mathf.Sign(Mathf.Cos((tf.rotation.z + 180) + 90f)) * -1440f);

            // For ±1440, (euler.z + 360) % 360 is 0, so rotation is 360 and the tween lasts 0.5 +
            // 360/850, about 0.92 s.
            float rotation = 360 - (euler.z + 360) % 360;
            LeanTween.rotate(tf.gameObject, euler, 0.5f + (rotation / 850f))
                .setEaseOutElastic();
            // Yielding a plain object waits one frame, while the tween keeps running on its own.
            yield return this;

            int count = tf.childCount;

            // Walks from the last child to the first, destroying one child per frame.
            for (int i = count - 1; i >= 0; i--)
            {
                Transform current = tf.GetChild(i);
                Destroy(current.gameObject);
                yield return this;
            }
        }

        public void Shake()
        {
            shakeRoutine = Tremble();
            StartCoroutine(shakeRoutine);
        }

        /// <summary>
        /// Slides the camera 0.25 units along x and back. timer grows by deltaTime/0.8 each frame,
        /// so each leg reaches 1 after about 0.8 s.
        /// </summary>
        private IEnumerator Tremble()
        {
            Vector3 toMove = new Vector3(0.25f, 0, 0);
            float step = 0.8f;
            float timer = 0;

            while (timer < 1)
            {
                cam.localPosition = originalCamPosition + (toMove * timer);
                timer += Time.deltaTime / step;
                yield return this;
            }

            timer = 0;

            while (timer < 1)
            {
                cam.localPosition = originalCamPosition + (toMove * (1 - timer));
                timer += Time.deltaTime / step;
                yield return this;
            }

            // Snaps to the rest position, because the last frame of the second loop can stop short
            // of it.
            cam.localPosition = originalCamPosition;
        }
    }
}
