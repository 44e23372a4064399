using UnityEngine;

namespace CalveNor.TalviDex.Sushi
{
    public class Sashimi : MonoBehaviour
    {
        public float percentualeOnigiri;
        public bool isOnigiri;
        public SpriteRenderer spriteRenderer;
        public Sprite spriteOnigiri;
        private void OnEnable()
        {
        }
    }
}
