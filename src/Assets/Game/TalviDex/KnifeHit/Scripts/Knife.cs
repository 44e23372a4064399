using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.KnifeHit
{
    public class Knife : MonoBehaviour
    {
        public static List<Knife> knifeList = new List<Knife>();
        
        /// <summary>
        /// Riferimento al Box collider
        /// </summary>
        [SerializeField] private BoxCollider2D boxCollider;

        /// <summary>
        /// Parte del coltello colorata di rosso o blu
        /// </summary>
        [SerializeField] private Giocatore color;

        /// <summary>
        /// Layer di default
        /// </summary>
        private int defaultLayer;

        /// <summary>
        /// Se il coltello ha collidato
        /// </summary>
        [HideInInspector] public bool alreadyCollided;

        /// <summary>
        /// Cancella tutti gli elementi della lista knifelist
        /// </summary>
        public static void ClearKnifeList()
        {
            for(int i = 0; i < knifeList.Count; i++)
            {
                if (knifeList[i] == null || knifeList[i].gameObject == null) continue;
                GameObject.Destroy(knifeList[i].gameObject);
            }

            knifeList.Clear();
        }

        void Start()
        {
            defaultLayer = gameObject.layer;
        }

        public void DestroyMe()
        {
            Destroy(gameObject);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.name.Contains("K") && !alreadyCollided)
            {
                Debug.Log("B");
                DestroyMe();
            }
            else
            {
                Debug.Log("A");
            }
        }

        public void SetColliderAsNonTrigger()
        {
            boxCollider.isTrigger = false;
        }

        public void SetLayerRecursively(Transform t)
        {
            t.gameObject.layer = 0;
            foreach (Transform child in t)
            {
                SetLayerRecursively(child);
            }
        }
    }
}
