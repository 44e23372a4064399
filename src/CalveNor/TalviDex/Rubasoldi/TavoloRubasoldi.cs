/*
 * Keeps a list of the touches currently present: AggiungiTocco appends without a duplicate check,
 * and RimuoviTocco removes the first matching entry. CoppiaToccoOggetto lets touch and object
 * pairs be set in the Inspector.
 */
namespace CalveNor.TalviDex.Rubasoldi
{
    using UnityEngine;
    using System.Collections.Generic;

    public class TavoloRubasoldi : MonoBehaviour
    {
        [System.Serializable]
        public class CoppiaToccoOggetto
        {
            public Tocco tocco;
            public GameObject oggetto;
        }

        public List<Tocco> listaTocchiPresenti;
        public List<CoppiaToccoOggetto> listaTocchi;

        public void AggiungiTocco(Tocco tocco)
        {
            listaTocchiPresenti.Add(tocco);
        }

        // Update is called once per frame
        public void Update()
        {
        }

        public void RimuoviTocco(Tocco tocco)
        {
            listaTocchiPresenti.Remove(tocco);
        }
    }
}
