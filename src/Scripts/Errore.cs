/// <summary>
/// I pezzi dei messaggi di errore scritti nel log
/// </summary>
public static class Errore
{
    public const string ComponenteNonTrovato = "componente non trovato:";
    public const string OggettoSorgente = "(sull'oggetto sorgente)";
}
