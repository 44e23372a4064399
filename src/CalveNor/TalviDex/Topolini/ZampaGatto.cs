/*
 * Animates the cat paw. Entra moves it into place and keeps isOccupata set while it runs; if a
 * Player-layer body lies below posizioneFuori, it first shows a block for two seconds and then
 * goes to the centre. AbbassaZampa drops the paw onto posizioneZampaGiu and shrinks the shadow as
 * it nears. On contact it briefly enables the damage collider and sends the paw back up. Both run
 * as coroutines that call RaggiungiPosizione for the motion, and isAbbassandoZampa stops the slap
 * from repeating within one descent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace CalveNor.TalviDex.Topolini
{
    public partial class ZampaGatto : MonoBehaviour
    {
        [Header("IMPOSTAZIONI")]
        public float scalaAlto;
        public float scalaBasso;
        public float velocitaZampaGiu;
        public AnimationCurve curvaZampaGiu, curvaZampaGiuScala;
        public float velocitaZampaSu;
        public AnimationCurve curvaZampaSu;
        public float velocitaEntrata;
        public AnimationCurve curvaEntrata;
        public float velocitaUscita;
        public AnimationCurve curvaUscita;
        /// <summary>
        /// Colora reads entries 0 to 3, so at least four colours are needed.
        /// </summary>
        public Color[] coloriCasuali;

        [Header("RIFERIMENTI PREFAB")]
        public AudioClip[] suoniSlap;
        public CapsuleCollider2D colliderZampaFisico;
        public GameObject colliderDanno;
        public SortingGroup sortingGroup;
        public GameObject strisce;
        public SpriteRenderer innerZampaRenderer, zampaRenderer;
        public Transform zampa, ombra, posizioneZampaGiu, posizioneZampaSu, posizioneFuori, posizioneLato, posizioneCentrale;
        public GameObject bloccoX;
        [SerializeField, ButtonInspector("EntraEditor")] bool inspector_bottone_20;
        [SerializeField, ButtonInspector("AbbassaZampa")] bool inspector_bottone_21;

        bool isAbbassandoZampa;

        [ReadOnly] public bool isOccupata;

        void Start()
        {
            Colora();
        }

        public void EntraEditor()
        {
            Entra(0);
        }

        void Colora()
        {
            innerZampaRenderer.color = coloriCasuali[2];

            // Renderer.material gives this renderer its own material instance, so these shader
            // colours change only this paw.
            zampaRenderer.material.SetColor("_Color1", coloriCasuali[0]);
            zampaRenderer.material.SetColor("_Color2", coloriCasuali[1]);
            zampaRenderer.material.SetColor("_Color3", coloriCasuali[3]);
        }

        public void Entra(float posizione)
        {
            StartCoroutine(EntraCoroutine(posizione));
        }

        IEnumerator EntraCoroutine(float posizione)
        {
            isOccupata = true;

            transform.position = posizioneLato.position.ModificaX(transform.position.x).ModificaY(transform.position.y);
            sortingGroup.sortingOrder = 8;
            strisce.SetActive(true);

            colliderZampaFisico.enabled = false;

            // The last argument rises with difficulty: 0.3 plus difficoltaCalcolata/10, e.g. 0.8
            // at difficulty 5.
            AudioManager.Instance.Play(suoniSlap[2], 0.5f, 0f, 0.3f + (GameObject.FindGameObjectWithTag("ControllerTopolini").GetComponent<ControllerTopolini>().difficoltaCalcolata / 10f));

            // Sweeps a 1 by 0.2 box 3 units down from posizioneFuori, looking for anything on the
            // Player layer.
            RaycastHit2D hit = Physics2D.BoxCast(posizioneFuori.position, new Vector2(1f, 0.2f), 0, Vector2.down, 3, LayerMask.GetMask("Player"));
            if (hit)
            {
                bloccoX.SetActive(true);

                yield return new WaitForSeconds(2f);

                bloccoX.SetActive(false);

                // After the wait, the paw goes to the centre at its current height instead of the
                // requested one.
                RaggiungiPosizione(posizioneCentrale.position.ModificaY(transform.position.y), velocitaEntrata, curvaEntrata);
            }
            else
            {
                Vector3 posizioneTransform = transform.position;
                posizioneTransform.y = posizione;

                RaggiungiPosizione(posizioneTransform, velocitaEntrata, curvaEntrata);
            }

            // The collider, sorting and stripes are restored 0.4 s after the move was started.
            yield return new WaitForSeconds(0.4f);

            colliderZampaFisico.enabled = true;
            sortingGroup.sortingOrder = 0;
            strisce.SetActive(false);
            Colora();
            isOccupata = false;
        }

        public void AbbassaZampa()
        {
            StartCoroutine(AbbassaZampaCoroutine());
        }

        IEnumerator AbbassaZampaCoroutine()
        {
            RaggiungiPosizione(posizioneZampaGiu.position, velocitaZampaGiu, curvaZampaGiu);

            yield return new WaitForSeconds(0.1f);

            while (true)
            {
                float distanza = Vector3.Distance(zampa.localPosition, posizioneZampaGiu.localPosition);

                // Shadow scale blends from scalaAlto to scalaBasso, using the curve sampled at the
                // paw's distance to the low point.
                ombra.localScale = Vector3.Lerp(Vector3.one * scalaAlto, Vector3.one * scalaBasso, curvaZampaGiuScala.Evaluate(distanza));

                // The flag makes the slap sound and damage window happen once per descent, even
                // while the loop keeps seeing small distances.
                if (distanza < 0.04f && !isAbbassandoZampa)
                {

                    isAbbassandoZampa = true;
                    AudioManager.Instance.Play(suoniSlap[0]);

                    colliderDanno.SetActive(true);
                    yield return new WaitForSeconds(0.1f);
                    colliderDanno.SetActive(false);

                    RaggiungiPosizione(posizioneZampaSu.position, velocitaZampaSu, curvaZampaSu);
                }

                // The loop ends only when the paw is within 0.001 of the low point. Clearing the
                // flag lets the next descent slap again.
                if (distanza < 0.001f)
                {
                    isAbbassandoZampa = false;
                    yield break;
                }


                yield return null;
            }
        }
    }
}
