namespace CalveNor.TalviDex.TapMatch.Shared.InputManagement
{
    /// <summary>
    /// Who the taps on the board go to: null, the board as usual; while a tutorial is open, the tutorial (the board is
    /// blocked) or the tile view that it asks for (only that tile can be taken)
    /// </summary>
    internal class InputRouter
    {
        internal static InputRouter instance { get; } = new InputRouter();

        internal object receiver { get; private set; }

        internal void SetReceiver(object receiver)
        {
            this.receiver = receiver;
        }
    }
}
