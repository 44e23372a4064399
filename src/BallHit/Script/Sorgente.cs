using UnityEngine;

namespace CalveNor.TalviDex.BallHit
{
    /// <summary>
    /// Il salvataggio del BallHit: il colore della palla salvato nelle PlayerPrefs
    /// </summary>
    public static class Sorgente
    {
        public static BallType LeggiSalvataggio()
        {
            return (BallType)PlayerPrefs.GetInt(nameof(BallType));
        }
    }
}
