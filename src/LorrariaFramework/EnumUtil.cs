using System;

/// <summary>
/// Utilità per gli enum letti dalle condizioni scritte come stringhe.
/// </summary>
public static class EnumUtil
{
    /// <summary>
    /// L'indice (come stringa) del valore dell'enum che ha questo nome.
    /// </summary>
    public static string GetEnumIndex<T>(string nome) where T : struct, Enum
    {
        return Convert.ToInt32(Enum.Parse(typeof(T), nome)).ToString();
    }

    /// <summary>
    /// Converte la stringa nel tipo dato: per gli enum il valore con quel nome, per gli altri tipi la conversione normale.
    /// </summary>
    public static object GetValueFromString(Type tipo, string valore)
    {
        if (tipo.IsEnum)
            return Enum.Parse(tipo, valore);
        return Convert.ChangeType(valore, tipo, System.Globalization.CultureInfo.InvariantCulture);
    }
}
