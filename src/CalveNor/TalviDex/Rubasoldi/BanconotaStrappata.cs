/*
 * Scatters the two halves of a torn banknote: on start each half gets a random direction at a
 * fixed speed of 7.5, and the whole object destroys itself after three seconds.
 */
namespace CalveNor.TalviDex.Rubasoldi
{
    using UnityEngine;

    public class BanconotaStrappata : MonoBehaviour
    {
        public Rigidbody2D pezzoUno;
        public Rigidbody2D pezzoDue;

        public SpriteRenderer pezzoUnoSpriteRenderer;
        public SpriteRenderer pezzoDueSpriteRenderer;

        public float potenzaGravita;

        private void Start()
        {
            pezzoUno.velocity = Random.insideUnitCircle.normalized * 7.5f;
            pezzoDue.velocity = Random.insideUnitCircle.normalized * 7.5f;
            
            Destroy(this.gameObject, 3f);
        }

        private void Distruggi()
        {
            Destroy(this.gameObject);
        }
    }
}
