using System.Collections.Generic;

/// <summary>
/// I dati del giocatore che la cross promotion usa
/// </summary>
public static class ProfiloPlayer
{
    /// <summary>
    /// Gli id delle app la cui cross promotion aspetta che si accenda il gioco abbastanza volte
    /// </summary>
    public static List<string> listaIdGiochiInAttesaAzioneCrossPromotion = new List<string>();
}
