namespace CalveNor.TalviDex.BlockPuzzle
{
    /// <summary>
    /// Il punteggio di una partita, riga per riga: ogni blocco liberato vale un punto; una serie (i tre pezzi messi)
    /// allunga la serie e ne vale la lunghezza; una combo raddoppia la riga
    /// </summary>
    public class HighscoreDataBlock
    {
        public int total;
        public int streak;

        public void AddScoreLine(int blocks, bool line, bool streakLine, bool combo)
        {
            if (streakLine) streak++;
            // The streak grows before scoring and is never reset here. With streak 2, 8 blocks and
            // a combo, the line gives 8 plus 3, doubled to 22.
            int points = blocks + (streakLine ? streak : 0);
            total += combo ? points * 2 : points;
        }
    }
}
