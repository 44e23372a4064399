using UnityEngine;

namespace CalveNor.TalviDex.Pool
{
    /// <summary>
    /// Il sensore di una palla (tag Collider_Biglia) che le buche riconoscono: in buca sparisce lui, o crea_parent se c'è
    /// </summary>
    public class BigliaPool : MonoBehaviour
    {
        public GameObject crea_parent;
    }
}
