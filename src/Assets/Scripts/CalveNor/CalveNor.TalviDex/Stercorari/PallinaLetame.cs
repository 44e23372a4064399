/*
 * The dung ball grows with the distance it has rolled. Each frame adds the distance moved to
 * distanzaPercorsa. Aggiorna then maps the covered fraction of distanzaMassimaIngrandimento onto
 * the ranges for sprite scales, collider size and mass. Resetta puts the ball back at the
 * controller's position at minimum size with physics off, and Blocca stops and hides it. Physics
 * must be turned back on by the caller.
 */
using System;
using UnityEngine;

namespace CalveNor.TalviDex.Stercorari
{
    public class PallinaLetame : MonoBehaviour
    {
        [Header("Raggi")]
        public Vector2 intervalloInner;
        public Vector2 intervalloOutline;
        public Vector2 intervalloCollider;
        public Vector2 intervalloMassa;
        public float distanzaMassimaIngrandimento;
        [Header("Riferimenti"), ReadOnly]
        public float distanzaPercorsa;
        [Header("Riferimenti")]
        public Transform bordo;
        public Transform inner;
        public Transform ombra;
        public Transform texture;
        public CircleCollider2D colliderCerchio;
        public ControllerStercorari controller;
        public Rigidbody2D myRigidbody;
        [Range(0, 1)]
        public float percentualeIngrandimento;
        private Vector3 posizioneOld;

        public void Resetta()
        {
            transform.position = controller.transform.position;
            distanzaPercorsa = 0;
            // posizioneOld is reset together with the position, so the teleport is not counted as
            // rolled distance.
            posizioneOld = transform.position;
            myRigidbody.velocity = Vector2.zero;
            Aggiorna();
            // The rigidbody stays unsimulated until the caller enables it.
            myRigidbody.simulated = false;
            gameObject.SetActive(true);

            LeanTween.scale(texture.gameObject, Vector3.one, 0.2f);
        }

        public void Blocca()
        {
            myRigidbody.velocity = Vector2.zero;
            myRigidbody.simulated = false;
            gameObject.SetActive(false);
        }

        private void Update()
        {
            // Any movement counts, including pushes, so growth never shrinks back until Resetta.
            distanzaPercorsa = distanzaPercorsa + Vector3.Distance(posizioneOld, transform.position);
            posizioneOld = transform.position;

            Aggiorna();
        }

        void Aggiorna()
        {
            // The 0.1 offset keeps the fraction above zero at the start: with
            // distanzaMassimaIngrandimento at 10, a fresh ball sits at 0.01 and reaches full size
            // after 9.9 units.
            percentualeIngrandimento = Mathf.Clamp01((distanzaPercorsa + 0.1f) / distanzaMassimaIngrandimento);

            float raggioInner = LorrariaFramework.Remap(percentualeIngrandimento, 0, 1, intervalloInner.x, intervalloInner.y);
            float raggioOut = LorrariaFramework.Remap(percentualeIngrandimento, 0, 1, intervalloOutline.x, intervalloOutline.y);
            float raggioCollider = LorrariaFramework.Remap(percentualeIngrandimento, 0, 1, intervalloCollider.x, intervalloCollider.y);
            float massa = LorrariaFramework.Remap(percentualeIngrandimento, 0, 1, intervalloMassa.x, intervalloMassa.y);


            bordo.localScale = new Vector2(raggioOut, raggioOut);
            inner.localScale = new Vector2(raggioInner, raggioInner);
            texture.localScale = new Vector2(raggioInner, raggioInner);
            ombra.localScale = new Vector2(raggioInner, raggioInner) * 1.3f;
            // The collider range is treated as a diameter, so the radius is half of it.
            colliderCerchio.radius = raggioCollider * 0.5f;

            // Mass grows along with size, so a bigger ball is harder to push.
            myRigidbody.mass = massa;

            Vector2 direzione = myRigidbody.velocity;
            direzione.Normalize();
            if (float.IsNaN(direzione.x))
                direzione = new Vector2(bordo.localScale.x, 0);
            // The inner sprite is turned to face opposite the direction of travel.
            float angle = Mathf.Atan2(-direzione.y, -direzione.x) * Mathf.Rad2Deg;

            inner.rotation = Quaternion.Euler(0, 0, angle);
        }
    }
}
