namespace CalveNor.TalviDex.Bowling
{
    /// <summary>
    /// La partita di Bowling: i due giocatori (Giocatore[0] il Blu, che contro la CPU è la CPU; Giocatore[1] il Rosso),
    /// chi tira per primo (il Rosso) e chi li controlla. tutorialLivello è il passo del tutorial in corso (0: nessuno).
    /// </summary>
    public class ControllerGioco
    {
        public static int tutorialLivello;

        public Giocatore[] Giocatore;
        public Giocatore giocatoreSceltoPrima;
        public ControllerLivello.ControlloGiocatore giocatoreControllato;

        public ControllerGioco(ControllerLivello livello)
        {
            giocatoreControllato = livello.CPU ? ControllerLivello.ControlloGiocatore.CPU : ControllerLivello.ControlloGiocatore.Giocatori;
            Giocatore = new[] { livello.CPU ? new CPU() : new Giocatore(), new Giocatore { id = 1 } };
            foreach (Giocatore giocatore in Giocatore)
                giocatore.colore = livello.controller.PrendiColoreGiocatore(giocatore.Squadra);
            giocatoreSceltoPrima = Giocatore[1];
        }
    }
}
