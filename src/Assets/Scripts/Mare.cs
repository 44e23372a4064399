/*
 * Animates the sea by tweening a value from 100 to 0 and back, using velocitaMare as the seconds
 * for each half. Every frame it copies that value into blend shape 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using TMPro;

namespace CalveNor.TalviDex.Fishing
{
    public class Mare : MonoBehaviour
    {
        public SkinnedMeshRenderer meshRenderer;
        public float velocitaMare;
        [SerializeField]
        [ReadOnly]
        private float valoreBlendShape;

        void Start()
        {
            Sali();
        }
        void Sali()
        {
            // Each tween's completion starts the opposite tween, so Sali and Scendi alternate
            // indefinitely.
            LeanTween.value(gameObject, valore => valoreBlendShape = valore, 100f, 0f, velocitaMare).setOnComplete(Scendi);
        }
        void Scendi()
        {
            LeanTween.value(gameObject, valore => valoreBlendShape = valore, 0f, 100f, velocitaMare).setOnComplete(Sali);
        }
        void Update()
        {
            meshRenderer.SetBlendShapeWeight(0, valoreBlendShape);
        }
    }
}
