/// <summary>
/// Tipo letto dalle condizioni di LorrariaFramework ("TipoMadornale"), confrontato per indice.
/// </summary>
public enum Madornale
{
}
