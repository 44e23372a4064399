namespace CalveNor.TalviDex.Bowling
{
    /// <summary>
    /// La CPU del Bowling. A ogni tiro sbaglia è un numero a caso tra 0 e 1: la mira è giusta se non è sotto
    /// percentualeSbaglio; puntiManiScelta è la mano (il MiraPuntoCPU) con cui tira. last e ultimaPosizioneLato ricordano
    /// l'ultimo tiro.
    /// </summary>
    public class CPU : Giocatore
    {
        public float sbaglia;
        public float percentualeSbaglio;
        public int puntiManiScelta;
        public float last;
        public float ultimaPosizioneLato;

        public CPU()
        {
            giocatoreControllato = false;
        }
    }
}
