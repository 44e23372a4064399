/*
 * The ladybug acts as a bumper: any rigidbody that hits it gets an impulse of strength potenza,
 * pointing from the bumper's centre toward that body. The hit also plays a sound and runs a wing
 * animation. Each wing blends from the left wing's starting rotation toward its target transform's
 * rotation, first along the opening curve and then back along the closing one. isAnimando keeps
 * collisions from restarting the animation while it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace CalveNor.TalviDex.Stercorari
{
    public class CoccinellaBumper : MonoBehaviour
    {
        public float potenza;
        public float velocitaAperturaAli;
        public float velocitaChiusuraAli;
        public AnimationCurve curvaAperturaAli;
        public AnimationCurve curvaChiusuraAli;
        public AudioClip suonoCoccinella;
        public GameObject alaSinistra;
        public GameObject alaDestra;
        private Quaternion rotazioneAlaIniziale;
        public Transform rotazioneAlaDestra;
        public Transform rotazioneAlaSinistra;

        private bool isAnimando;

        #region test
        [SerializeField, EnableInPlayMode, ButtonInspector("ApriAli")]
        private bool inspector_bottone_25;

        #endregion

        void Start()
        {
            // Both wings use the left wing's starting rotation as their closed pose.
            rotazioneAlaIniziale = alaSinistra.transform.localRotation;

        }

        void OnCollisionEnter2D(Collision2D collider)
        {
            // Chi la urta è respinto con la sua potenza
            Rigidbody2D corpo = collider.collider.attachedRigidbody;
            // If the two centres coincide, the normalized direction is zero and no push is given.
            if (corpo != null) corpo.AddForce(((Vector2)(collider.transform.position - transform.position)).normalized * potenza, ForceMode2D.Impulse);
            if (!isAnimando)
                StartCoroutine(CoroutineColpita());
        }

        void ApriAli()
        {
            StartCoroutine(CoroutineColpita());
        }


        IEnumerator CoroutineColpita()
        {
            // Apre le ali fino ai loro versi d'apertura e le richiude, lungo le loro curve
            isAnimando = true;
            AudioManager.Instance.Play(suonoCoccinella);
            // The speed is in cycles per second: with velocitaAperturaAli at 2, the opening lasts
            // about half a second.
            for (float t = 0; t < 1; t += Time.deltaTime * velocitaAperturaAli)
            {
                MuoviAli(curvaAperturaAli.Evaluate(t));
                yield return null;
            }
            for (float t = 0; t < 1; t += Time.deltaTime * velocitaChiusuraAli)
            {
                MuoviAli(1 - curvaChiusuraAli.Evaluate(t));
                yield return null;
            }
            // This forces the wings fully shut, whatever value the last curve step left.
            MuoviAli(0);
            isAnimando = false;
            yield return null;
        }

        void MuoviAli(float apertura)
        {
            alaSinistra.transform.localRotation = Quaternion.Lerp(rotazioneAlaIniziale, rotazioneAlaSinistra.localRotation, apertura);
            alaDestra.transform.localRotation = Quaternion.Lerp(rotazioneAlaIniziale, rotazioneAlaDestra.localRotation, apertura);
        }
    }
}
