/*
 * Handles a collectible power-up whose circle collider is what makes it interactive, with isAttivo
 * marking availability. Attiva resets the power-up and then enables it; Disattiva turns off the
 * collider and the flag. Preso disables it, plays the pickup sound, shrinks it to nothing over 0.7
 * s, deactivates it and restores its scale so it can be shown again. Two play-mode inspector
 * buttons call Disattiva and Attiva.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.Fireworks
{
    public partial class FireworkPowerUp : MonoBehaviour
    {

        public CircleCollider2D myCollider;

        public AudioClip suonoPreso;
        public AudioClip suonoComparsa;

        [@SerializeField]
        [@EnableInPlayMode]
        [@ButtonInspector(nameof(DisattivaManuale))]
        bool inspector_bottone_14;

        [@SerializeField]
        [@EnableInPlayMode]
        [@ButtonInspector(nameof(AttivaManuale))]
        bool inspector_bottone_114;

        /// <summary>
        /// Set to true only by Attiva; AttivaInterattivita turns the collider on without changing
        /// it.
        /// </summary>
        [@HideInInspector]
        public bool isAttivo;


        bool isAnimando;


        public void Preso()
        {
            StartCoroutine(CoroutinePreso());
        }


        /// <summary>
        /// Disattiva runs first so the collider cannot be hit again while the power-up shrinks.
        /// Scale falls linearly, so at 0.35 s it is half size. The saved scale is restored after
        /// deactivation, so the next appearance starts at full size.
        /// </summary>
        IEnumerator CoroutinePreso()
        {
            float tempoAttesa = 0.7f;
            isAnimando = true;
            float elapsed = 0f;
            Disattiva();
            AudioManager.Instance.Play(suonoPreso);
            Vector3 scala = transform.localScale;

            while (elapsed <= tempoAttesa)
            {
                transform.localScale = scala * (1f - elapsed / tempoAttesa);


                elapsed += Time.deltaTime;
                yield return null;
            }

            isAnimando = false;
            gameObject.SetActive(false);
            transform.localScale = scala;
        }





        void DisattivaManuale()
        {
            Disattiva();
        }

        void AttivaManuale()
        {
            Attiva();
        }

        public void Disattiva()
        {
            myCollider.enabled = false;

            isAttivo = false;

        }


        public void Attiva()
        {
            // Clears first, then sets the flag and enables the collider, so it always ends active
            // and interactive.
            Disattiva();

            isAttivo = true;

            AttivaInterattivita();
        }


        public void AttivaInterattivita()
        {
            myCollider.enabled = true;
        }



    }

}
