using System.Globalization;

/// <summary>
/// Impostazioni comuni delle utilità
/// </summary>
public static class Settings
{
    /// <summary>
    /// La cultura con cui si scrivono i numeri nei testi (il punto per i decimali, su ogni telefono)
    /// </summary>
    public static readonly CultureInfo Cultura = CultureInfo.InvariantCulture;
}
