using System;

namespace CalveNor.TalviDex.Pittura
{
    /// <summary>
    /// Il giocatore di un rullo: il suo colore (Rosso o Blu, come ControllerLivello) e se lo guida la CPU
    /// </summary>
    [Serializable]
    public class Giocatore
    {
        public global::Giocatore colore;
        public bool giocatoreCPU;
    }
}
