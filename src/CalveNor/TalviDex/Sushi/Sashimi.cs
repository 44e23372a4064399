using UnityEngine;

namespace CalveNor.TalviDex.Sushi
{
    public class Sashimi : MonoBehaviour
    {
        public float percentualeOnigiri;
        public bool isOnigiri;
        public SpriteRenderer spriteRenderer;
        public Sprite spriteOnigiri;
        /// <summary>
        /// Un pezzo su percentualeOnigiri è un onigiri, e ne prende l'immagine
        /// </summary>
        private void OnEnable()
        {
            // percentualeOnigiri is a chance from 0 to 1: 0.2 makes about one piece in five an
            // onigiri. It is rolled again on every enable.
            isOnigiri = Random.value < percentualeOnigiri;
            if (isOnigiri) spriteRenderer.sprite = spriteOnigiri;
        }
    }
}
