using UnityEngine;

namespace CalveNor.TalviDex.Pool
{
    /// <summary>
    /// I valori della UI del biliardo: la modalità scelta, l'attesa e la mossa della CPU, i colori della freccia a potenza piena
    /// </summary>
    public static class UIManagerPool
    {
        public static GestorePoolMode.MODALITA_BILIARDO modalitaPool;
        /// <summary>
        /// Static fields hold one shared value for the whole session, not one per instance.
        /// </summary>
        public static float cpuTimer;   //secondi prima del tiro della CPU
        public static bool cpuMossa;    //la CPU ha trovato il suo tiro in questo turno
        public static Color diventaGialloMassimo = Color.yellow;
        public static Color diventaBlumassimo = Color.blue;
    }
}
