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
    /// Se il giocatore può toccare i comandi: i personaggi lo tolgono quando la luce li ha presi
    /// </summary>
    public static class Gamepad
    {
        public static bool canTap;
    }
}
