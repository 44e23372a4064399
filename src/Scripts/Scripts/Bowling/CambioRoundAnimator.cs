using System.Collections;
using TMPro;
using UnityEngine;

namespace CalveNor.TalviDex.Bowling
{
    /// <summary>
    /// La scritta del cambio di round: compare con il numero del round, resta durata secondi e sparisce
    /// </summary>
    public class CambioRoundAnimator : MonoBehaviour
    {
        public TMP_Text scritta;
        public float durata = 1f;

        public IEnumerator CambioRoundCoroutine(string round)
        {
            scritta.text = "Round " + round;
            scritta.gameObject.SetActive(true);
            yield return new WaitForSeconds(durata);
            scritta.gameObject.SetActive(false);
        }
    }
}
