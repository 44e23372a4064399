using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.WhackAMole
{
    /// <summary>
    /// Abilitato quando la talpa è colpita: la tiene stordita per durataStordimento secondi, poi la fa rientrare e si disabilita
    /// </summary>
    public class StunTarget : MonoBehaviour
    {
        public float durataStordimento = 0.5f;

        private void OnEnable()
        {
            StartCoroutine(Stordisci());
        }

        private IEnumerator Stordisci()
        {
            BucaTalpa buca = GetComponent<BucaTalpa>();
            buca.posizioneTalpa = BucaTalpa.PosizioneTalpa.Stordita;
            yield return new WaitForSeconds(durataStordimento);
            buca.Ritorna();
            enabled = false;
        }
    }
}
