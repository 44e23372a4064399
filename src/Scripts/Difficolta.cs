/// <summary>
/// Difficoltà della CPU scelta nel menu.
/// </summary>
public enum Difficolta
{
    Facile,
    Medio,
    Difficile
}
