using UnityEngine;

namespace CalveNor.TalviDex.Bowling
{
    /// <summary>
    /// Fa tremare il suo oggetto mentre si tira la palla di lato: leftSpeed è quante volte al secondo trema, rapidDepth
    /// la fase del tremolio; FineVibra lo ferma e rimette l'oggetto al suo posto.
    /// </summary>
    public class Vibratore : MonoBehaviour
    {
        public float leftSpeed = 1f;
        public float rapidDepth;
        public float ampiezza = 0.02f;

        private Vector3 posizione;
        private bool vibra;

        public void SegueSpeed(float deltaTime)
        {
            if (!vibra) posizione = transform.localPosition;
            vibra = true;
            rapidDepth += leftSpeed * deltaTime;
            transform.localPosition = posizione + Vector3.right * (Mathf.Sin(rapidDepth * 2f * Mathf.PI) * ampiezza);
        }

        public void FineVibra()
        {
            if (vibra) transform.localPosition = posizione;
            vibra = false;
        }
    }
}
