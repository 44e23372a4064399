/// <summary>
/// Direzione rispetto a chi guarda.
/// </summary>
public enum Direzione
{
    Avanti,
    Destra,
    Indietro,
    Sinistra
}
