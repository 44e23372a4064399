using UnityEngine;

namespace CalveNor.TalviDex.Pool
{
    /// <summary>
    /// Un segno sul tavolo: quando torna visibile è pieno, quando si carica il tiro sfuma via
    /// </summary>
    public class MarkerPool : MonoBehaviour
    {
        public SpriteRenderer sprite;
        public float durataSfumatura = .5f;

        void OnEnable()
        {
            // Cancels a fade left over from the last time it was shown, so re-enabling always
            // starts fully opaque.
            LeanTween.cancel(gameObject);
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1);
        }

        public void StartColorFading()
        {
            // Repeated calls while a fade is running are ignored, so the fade is not restarted.
            if (!LeanTween.isTweening(gameObject))
                LeanTween.color(gameObject, new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0), durataSfumatura);
        }
    }
}
