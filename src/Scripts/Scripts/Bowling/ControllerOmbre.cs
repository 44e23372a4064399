using UnityEngine;

namespace CalveNor.TalviDex.Bowling
{
    /// <summary>
    /// Le ombre del Bowling: il prefab (con il suo OmbraDeformabile) dell'ombra di ogni birillo
    /// </summary>
    public class ControllerOmbre : MonoBehaviour
    {
        public GameObject ombrellaOmbraPrefab;
    }
}
