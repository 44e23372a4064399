/*
 * Animates one bombard shot from a start point to a target and resolves its blast. Lancia resets
 * the per-shot state and starts LanciaCoroutine. The coroutine drives position, scale and shadow
 * offset with LeanTween value tweens sized from distance and speed, then waits and explodes the
 * soldiers in range. LateUpdate reads the shared offsetOmbra each frame to place the shadow.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;

namespace CalveNor.TalviDex.Bombarda
{
    public class PallaBombarda : MonoBehaviour
    {
        public Transform ombra;
        public float raggioImpatto;
        public float offsetOmbraIniziale;
        public float offsetOmbraFinale;
        public ParticleSystem particellaEsplosione;
        public string layerSoldati;
        public CircleCollider2D colliderInAria;
        public AudioClip suonoMassoRotto;
        public TrailRenderer trail;
        [ReadOnly] public Bombarda bombarda;

        private Tween tweenLancio;
        private Tween tweenScala;
        private Tween tweenOmbra;
        private bool inizializzato;
        [SerializeField, ReadOnly] private Collider2D[] colliderColpitiAllImpatto;
        private float offsetOmbra;
        private bool isLanciando;

        private void Start()
        {
            Assert.IsNotNull(ombra, $"{name}: ombra has not been referenced!");
            Assert.IsNotNull(suonoMassoRotto, $"{name}: suonoMassoRotto has not been referenced!");
        }

        /// <summary>
        /// Nulls each entry in place, so the serialized array no longer holds colliders from the
        /// previous blast.
        /// </summary>
        private void SvuotaColliderColpitiAllImpatto()
        {
            for (int i = 0; i < colliderColpitiAllImpatto.Length; i++)
            {
                colliderColpitiAllImpatto[i] = null;
            }
        }

        public void Lancia(Vector3 puntoDiPartenza, Vector3 puntoDiArrivo, float velocita, Bombarda bombarda)
        {
            this.bombarda = bombarda;

            // The first launch leaves the in-air collider as it is; later launches re-enable it
            // because the previous impact turned it off.
            if (!inizializzato)
            {
                inizializzato = true;
            }
            else
            {
                colliderInAria.gameObject.SetActive(true);
            }

            SvuotaColliderColpitiAllImpatto();
            trail.Clear();

            StartCoroutine(LanciaCoroutine(puntoDiPartenza, puntoDiArrivo, velocita));
        }

        private IEnumerator LanciaCoroutine(Vector3 puntoDiPartenza, Vector3 puntoDiArrivo, float velocita)
        {
            isLanciando = true;

            float percentuale = 0f;
            transform.position = puntoDiPartenza;
            transform.rotation = Quaternion.FromToRotation(Vector3.up, puntoDiArrivo - puntoDiPartenza);

            // Flight time in milliseconds is distance divided by speed. For example, 10 units at
            // speed 5 gives 2000, so the position tween lasts 2 s and each scale half lasts 1 s.
            long tempoAnimazione = (long)((puntoDiArrivo - transform.position).magnitude / velocita * 1000);

            transform.localScale *= 0.7f;

            // Drops any tweens still bound to this object from an earlier shot before the new ones
            // start.
            LeanTween.cancel(this.gameObject);
            LeanTween.value(this.gameObject, 0f, 1f, tempoAnimazione * 0.001f).setOnUpdate(valore =>
            {
                percentuale = valore;
                transform.position = Vector3.Lerp(puntoDiPartenza, puntoDiArrivo, percentuale);
            });

            // Scale grows from 0.7 to 1 over the first half of the flight; the next tween waits
            // that half and then shrinks it to 0.85.
            LeanTween.value(gameObject, 0.7f, 1f, tempoAnimazione * 0.0005f).setOnUpdate(valore => transform.localScale = Vector3.one * valore);
            LeanTween.value(gameObject, 1f, 0.85f, tempoAnimazione * 0.0005f).setOnUpdate(valore => transform.localScale = Vector3.one * valore).setDelay(tempoAnimazione * 0.0005f);

            LeanTween.value(gameObject, offsetOmbraIniziale, offsetOmbraFinale, tempoAnimazione * 0.0005f).setOnUpdate(valore =>
            {
                percentuale = valore;
                offsetOmbra = percentuale;
            });

            // The impact runs half a second before the position tween ends; with 2000 ms the wait
            // is 1.5 s.
            yield return new WaitForSeconds(tempoAnimazione * 0.001f - 0.5f);

            particellaEsplosione.Play();
            colliderInAria.gameObject.SetActive(false);

            suonoMassoRotto.Play();

            // Only colliders on the layer named layerSoldati are found, and the array is kept in
            // the serialized field.
            Collider2D[] colliderColpitiArray = Physics2D.OverlapCircleAll(transform.position, raggioImpatto, 1 << LayerMask.NameToLayer(layerSoldati));

            colliderColpitiAllImpatto = colliderColpitiArray;

            // The shot's side is 1 when this ball's bombard is Bombarda.bombardaAppartenenteABlu,
            // else 0; a soldier explodes only when its player value differs from it.
            int coloreBombarda = bombarda == Bombarda.bombardaAppartenenteABlu ? 1 : 0;

            for (int i = 0; i < colliderColpitiArray.Length; i++)
            {
                Collider2D collider = colliderColpitiArray[i];

                if (collider.TryGetComponent(out SoldatoMedievale soldato) && (int)soldato.giocatore != coloreBombarda)
                {
                    soldato.Esplodi(transform.position);
                }
            }

            isLanciando = false;
        }

        private void LateUpdate()
        {
            // The shadow keeps its x and z and sits offsetOmbra below the ball; that offset is
            // tweened during the first half of the flight.
            float valore = transform.position.y - offsetOmbra;
            ombra.position = new Vector3(ombra.position.x, valore, ombra.position.z);
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, raggioImpatto);
        }
    }
}
