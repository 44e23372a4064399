using System.Collections;
using UnityEngine;

namespace CalveNor.TalviDex.KnifeHit
{
    /// <summary>
    /// Un contenitore dell'interfaccia (i coltelli, i lanci di un giocatore) che si apre e si richiude
    /// </summary>
    public class KnifeContainer : MonoBehaviour
    {
        [SerializeField] private float openTime;

        public IEnumerator OpenAndClose()
        {
            gameObject.SetActive(true);
            yield return new WaitForSecondsRealtime(openTime);
            gameObject.SetActive(false);
        }
    }
}
