using UnityEngine;

namespace CalveNor.TalviDex.Topolini
{
    /// <summary>
    /// Gli effetti dei Topolini: i prefab degli effetti istanziati per nome dove servono (e tolti dopo durataEffetto),
    /// e il formaggio preso che vola al punteggio del giocatore
    /// </summary>
    public class Effects : MonoBehaviour
    {
        public static Effects instance;

        public GameObject[] prefabEffetti;
        public GameObject prefabFormaggioPreso;
        public float durataEffetto = 1f;
        public float durataVoloFormaggio = 0.5f;

        void Awake()
        {
            // The static reference points to whichever instance woke last.
            instance = this;
        }

        public GameObject Instantiate(string nome, Vector3 posizione)
        {
            // Array.Find gives null when no prefab has that name.
            return Instantiate(System.Array.Find(prefabEffetti, effetto => effetto.name == nome), posizione);
        }

        public void FormaggioPreso(Vector3 posizione, Vector3 posizioneUI)
        {
            LeanTween.move(Instantiate(prefabFormaggioPreso, posizione), posizioneUI, durataVoloFormaggio);
        }

        GameObject Instantiate(GameObject prefab, Vector3 posizione)
        {
            GameObject effetto = Object.Instantiate(prefab, posizione, Quaternion.identity, transform);
            // Every effect, the flying cheese included, is destroyed durataEffetto seconds after
            // it is created.
            Destroy(effetto, durataEffetto);
            return effetto;
        }
    }
}
