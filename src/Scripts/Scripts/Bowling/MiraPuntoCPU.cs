using UnityEngine;

namespace CalveNor.TalviDex.Bowling
{
    /// <summary>
    /// Una mano della CPU del Bowling: prima di lanciare la CPU sposta la palla di lato di quanto dice la retta di mira
    /// (per i punti bersaglio x, z) alla profondità della linea di lancio, per il fattore di questa mano (il lato e quanto
    /// la mano devia). I componenti sullo stesso oggetto sono le mani tra cui la CPU sceglie.
    /// </summary>
    public class MiraPuntoCPU : MonoBehaviour
    {
        [Tooltip("Di quanto e da che lato la mano sposta la palla (negativo: a sinistra)")]
        public float fattore = 1f;

        private float[] bersaglioX = { 0f, 0f };
        private float[] bersaglioZ = { 0f, 1f };

        /// <summary>
        /// I due punti della retta di mira: le loro x e le loro z
        /// </summary>
        public void ImpostaPuntiBersaglio(float[] x, float[] z)
        {
            bersaglioX = x;
            bersaglioZ = z;
        }

        /// <summary>
        /// Lo spostamento laterale della palla alla profondità z
        /// </summary>
        public float PrendiPunto(float z)
        {
            float t = (z - bersaglioZ[0]) / (bersaglioZ[1] - bersaglioZ[0]);
            return fattore * Mathf.LerpUnclamped(bersaglioX[0], bersaglioX[1], t);
        }
    }
}
