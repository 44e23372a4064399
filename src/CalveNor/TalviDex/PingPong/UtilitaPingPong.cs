using System;
using UnityEngine;

namespace CalveNor.TalviDex.PingPong
{
    /// <summary>
    /// Le estensioni dei vettori e delle rette usate dal ping pong
    /// </summary>
    public static class EstensioniPingPong
    {
        /// <summary>
        /// Il vettore trasformato dalla funzione (per cambiarne una componente in linea)
        /// </summary>
        public static Vector3 Va(this Vector3 vettore, Func<Vector3, Vector3> funzione)
        {
            return funzione(vettore);
        }

        public static float DistanzaCon(this Vector3 punto, Vector3 altroPunto)
        {
            return Vector3.Distance(punto, altroPunto);
        }

        /// <summary>
        /// Il punto della retta in cui la incrocia l'altra, viste dall'alto (sul piano x-z); rette parallele: l'origine della prima
        /// </summary>
        public static Vector3 IntersezioneRette(this Ray retta, Ray altraRetta)
        {
            Vector3 a = retta.direction, b = altraRetta.direction, distanza = altraRetta.origin - retta.origin;
            // This is the cross product of the directions on x-z, and zero means the rays are
            // parallel.
            float prodotto = a.x * b.z - a.z * b.x;
            if (Mathf.Abs(prodotto) < 1e-6f) return retta.origin;
            // For example, a first ray from the origin along x and a second from (2,0,-1) along z
            // give product 1, parameter 2 and point (2,0,0). The parameter may be negative, which
            // puts the point behind the origin.
            return retta.GetPoint((distanza.x * b.z - distanza.z * b.x) / prodotto);
        }
    }

    public static class RemapTennis
    {
        /// <summary>
        /// Porta un valore tra -1 e 1 nell'intervallo tra minimo e massimo (oltre gli estremi resta agli estremi)
        /// </summary>
        public static float Remap(float valore, float minimo, float massimo)
        {
            // InverseLerp clamps, so 0 with 0.5..2 gives 1.25.
            return Mathf.Lerp(minimo, massimo, Mathf.InverseLerp(-1, 1, valore));
        }
    }

    public static class PowerUp
    {
        /// <summary>
        /// Disegna (nella scena dell'editor) una freccia da un punto all'altro: la linea e le due ali della punta
        /// </summary>
        public static void DisegnaFreccia(Vector3 da, Vector3 a, Color? colore = null)
        {
            Color coloreFreccia = colore ?? Color.white;
            // Each wing is a fifth of the arrow's length, turned ±25° about world y.
            Vector3 indietro = (da - a) * 0.2f;
            Debug.DrawLine(da, a, coloreFreccia);
            Debug.DrawLine(a, a + Quaternion.Euler(0, 25, 0) * indietro, coloreFreccia);
            Debug.DrawLine(a, a + Quaternion.Euler(0, -25, 0) * indietro, coloreFreccia);
        }
    }
}
