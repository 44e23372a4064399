namespace CalveNor.Shared.Loader
{
    /// <summary>
    /// Oggetti che devono fare qualcosa appena la loro scena è stata caricata.
    /// </summary>
    internal interface IOnSceneStart
    {
        void OnSceneStart();
    }
}
