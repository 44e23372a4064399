namespace CalveNor.TalviDex.Torneo
{
    /// <summary>
    /// Un giocatore nella classifica del torneo: id (la sua chiave in classifica, il nome del colore: Rosso o Blu),
    /// nome ("RED" o "BLUE"), nomi (il nome mostrato) e Score (le partite vinte nel torneo).
    /// </summary>
    public class Giocatore
    {
        /// <summary>
        /// id keys the player in the ranking, so each id must be unique there.
        /// </summary>
        public string id;
        public string nome;
        public string nomi;
        public int Score;
    }
}
