using UnityEngine;

namespace CalveNor.TalviDex.GuardieLadri
{
    /// <summary>
    /// Una moneta del campo, che il ladro raccoglie
    /// </summary>
    public class Gettone : MonoBehaviour
    {
    }

    /// <summary>
    /// I layer degli oggetti di Guardie e Ladri
    /// </summary>
    public static class Layers
    {
        public const int ID_Terreno = 8;
        public const int ID_Gettone = 9;
        public const int ID_ConoLuceGuardia = 10;
        public const int ID_Personaggio_Guardia = 11;
        public const int ID_Personaggio_Ladro = 12;
    }

    /// <summary>
    /// Se i comandi accettano i tocchi: ogni personaggio lo imposta, e lo toglie quando la luce lo prende
    /// </summary>
    public static class Gamepad
    {
        public static bool canTap;
    }
}
