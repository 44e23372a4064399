/*
 * Unity component that tags its GameObject with a TipoPallaBiliardo value, editable in the
 * Inspector.
 */
using UnityEngine;

namespace CalveNor.TalviDex.Pool
{
    public class TagPallaBiliardo : MonoBehaviour
    {
        public TipoPallaBiliardo tipoPalla;

    }
}
