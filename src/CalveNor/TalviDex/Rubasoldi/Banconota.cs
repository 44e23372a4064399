namespace CalveNor.TalviDex.Rubasoldi
{
    using UnityEngine;

    /// <summary>
    /// Una banconota: il soldo che nella cassaforte vale 5 punti
    /// </summary>
    public class Banconota : MonoBehaviour
    {
    }
}
