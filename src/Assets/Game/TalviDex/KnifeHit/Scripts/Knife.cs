using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.KnifeHit
{
    public class Knife : MonoBehaviour
    {
        /// <summary>
        /// Static, so the list outlives any single knife or scene. Only stuck knives are added to
        /// it.
        /// </summary>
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
        /// Se il coltello è pronto o in volo: solo allora si pianta o si rompe
        /// </summary>
        [HideInInspector] public bool canHit;

        /// <summary>
        /// Il coltello del giocatore color (l'avversario è l'altro colore)
        /// </summary>
        public void Initialize(Giocatore color, Giocatore opponent)
        {
            this.color = color;
        }

        /// <summary>
        /// Cancella tutti gli elementi della lista knifelist
        /// </summary>
        public static void ClearKnifeList()
        {
            for(int i = 0; i < knifeList.Count; i++)
            {
                // Knives that Unity has already destroyed compare equal to null and are skipped.
                // The list is cleared either way.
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
            // Each knife reports one result at most, and only while canHit is set.
            if (!canHit || alreadyCollided) return;
            // A collider whose name contains "K" breaks this knife. Any other trigger leaves it
            // stuck.
            if (collision.name.Contains("K") && !alreadyCollided)
            {
                Debug.Log("B");
                Hit(false);
                DestroyMe();
            }
            else
            {
                Debug.Log("A");
                Hit(true);
            }
        }

        /// <summary>
        /// Il coltello si ferma: piantato (stuck) resta nel tronco e gira con lui, se no si rompe; il controller segna il lancio
        /// </summary>
        private void Hit(bool stuck)
        {
            // Set first so that later trigger callbacks return early.
            alreadyCollided = true;
            // Stops the flight tween at the point of contact.
            LeanTween.cancel(gameObject);
            if (stuck)
            {
                knifeList.Add(this);
                Trunk.instance.Parent(transform);
            }
            KnifeHitController.instance.KnifeResult(color, stuck);
        }

        public void SetColliderAsNonTrigger()
        {
            boxCollider.isTrigger = false;
        }

        public void SetLayerRecursively(Transform t)
        {
            // Layer 0 is Unity's Default layer. It is applied to t and to every descendant.
            t.gameObject.layer = 0;
            foreach (Transform child in t)
            {
                SetLayerRecursively(child);
            }
        }
    }
}
