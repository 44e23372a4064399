using UnityEngine;

namespace CalveNor.Shared.Loader
{
    /// <summary>
    /// La copertura del caricamento (lo schermo che nasconde l'app mentre si carica).
    /// </summary>
    internal class LoaderCover : MonoBehaviour
    {
    }
}
