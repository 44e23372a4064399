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

        }

        void OnCollisionEnter2D(Collision2D collider)
        {
            if (!isAnimando)
                StartCoroutine(CoroutineColpita());
        }

        void ApriAli()
        {
            StartCoroutine(CoroutineColpita());
        }


        IEnumerator CoroutineColpita()
        {
            yield return null;
        }
    }
}
