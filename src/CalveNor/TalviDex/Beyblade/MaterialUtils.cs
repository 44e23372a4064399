using UnityEngine;

namespace CalveNor.TalviDex.Beyblade
{
    /// <summary>
    /// Utilità sui materiali
    /// </summary>
    public static class MaterialUtils
    {
        /// <summary>
        /// Porta in durata secondi l'alpha dei materiali dell'oggetto e dei suoi figli al valore dato
        /// </summary>
        public static void ImpostaAlphaMateriali(GameObject oggetto, float alpha, float durata)
        {
            foreach (var renderer in oggetto.GetComponentsInChildren<Renderer>())
            {
                // renderer.materials gives this renderer its own material instances, so shared
                // materials keep their alpha.
                foreach (var materiale in renderer.materials)
                {
                    // Each tween starts from the material's current alpha and is bound to oggetto.
                    LeanTween.value(oggetto, materiale.color.a, alpha, durata).setOnUpdate((float valore) =>
                    {
                        var colore = materiale.color;
                        colore.a = valore;
                        materiale.color = colore;
                    });
                }
            }
        }
    }
}
