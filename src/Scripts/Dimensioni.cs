/// <summary>
/// Dimensione di un oggetto trascinabile: più è grande, più è pesante.
/// </summary>
public enum Dimensioni
{
    Piccolo,
    Grande
}
