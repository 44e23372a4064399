/*
 * Shrinks a trail's start width from its value at Start toward larghezzaFinale by a factor given
 * to CambiaWidth.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Basket
{
    public class CambiaTrailWidth : MonoBehaviour
    {
        public TrailRenderer trail;

        public float larghezzaFinale = 0.07f;
        private float larghezzaIniziale;

        // Start is called before the first frame update
        void Start()
        {
            larghezzaIniziale = trail.startWidth;
        }

        public void CambiaWidth(float width)
        {
            // A factor of 0 keeps the start width and 1 gives larghezzaFinale; with 0.2 and 0.07,
            // 0.5 gives 0.135.
            trail.startWidth = larghezzaIniziale - width * (larghezzaIniziale - larghezzaFinale);
        }
    }
}
