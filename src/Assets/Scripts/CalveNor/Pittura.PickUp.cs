using UnityEngine;

namespace CalveNor.TalviDex.Pittura
{
    /// <summary>
    /// Un oggetto in campo che, preso da un rullo, gli dà il power-up velocità
    /// </summary>
    public class VelocitaPickUp : MonoBehaviour
    {
    }

    /// <summary>
    /// Un oggetto in campo che, preso da un rullo, gli dà il power-up ingrandimento
    /// </summary>
    public class IngrandisciPickUp : MonoBehaviour
    {
    }
}
