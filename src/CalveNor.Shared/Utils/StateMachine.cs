namespace CalveNor.Shared.Utils
{
    /// <summary>
    /// Tiene lo stato corrente di un processo a stati (ad es. l'inizializzazione del remote config).
    /// </summary>
    internal class StateMachine<T> where T : struct, System.Enum
    {
        internal T state;
    }
}
