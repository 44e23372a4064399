namespace CalveNor.TalviDex.Rubasoldi
{
    using UnityEngine;

    /// <summary>
    /// Una moneta: il soldo che nella cassaforte vale 1 punto
    /// </summary>
    public class Moneta : MonoBehaviour
    {
    }
}
