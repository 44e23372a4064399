using UnityEngine;

namespace CalveNor.TalviDex.Spade
{
    public class ColliderMeshSpada : MonoBehaviour
    {
        public Spada spada;

        private void OnTriggerEnter2D(Collider2D colliderColpito)
        {
        }
    }
}
