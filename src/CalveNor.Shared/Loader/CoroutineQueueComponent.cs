using UnityEngine;

namespace CalveNor.Shared.Loader
{
    /// <summary>
    /// Componente su cui girano in coda le coroutine del caricamento.
    /// </summary>
    internal class CoroutineQueueComponent : MonoBehaviour
    {
    }
}
