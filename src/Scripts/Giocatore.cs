/// <summary>
/// I due giocatori di una partita: Rosso e Blu.
/// </summary>
public enum Giocatore
{
    Rosso,
    Blu
}
