using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.BlockPuzzle
{
    /// <summary>
    /// Porta il colore della scritta, dopo che è cambiato, sulle grafiche che la accompagnano (ombra, contorno)
    /// </summary>
    public class QualityColore : MonoBehaviour
    {
        public Graphic[] grafiche = new Graphic[0];

        /// <summary>
        /// Call this after changing the text colour, since the graphics copy it only at this call.
        /// </summary>
        public void setImpostazioniQualita()
        {
            var colore = GetComponent<TMP_Text>().color;
            foreach (var grafica in grafiche) grafica.color = colore;
        }
    }
}
