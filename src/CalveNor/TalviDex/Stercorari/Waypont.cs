/*
 * Unity component holding one Transform reference, posizione, which can be assigned in the
 * Inspector.
 */
using CalveNor.TalviDex.Solitaire;
using UnityEngine;

namespace CalveNor.TalviDex.Stercorari
{
    public class WaypontStercorari : MonoBehaviour
    {
        public Transform posizione;
    }
}
