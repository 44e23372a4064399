namespace CalveNor.Shared.Models
{
    /// <summary>
    /// Base della richiesta di valutare l'app: la fa solo quando la sottoclasse dice che è il momento (ShouldAskNow)
    /// e al massimo maxRateCount volte, contando quelle già fatte (rateCount, salvato dalla sottoclasse).
    /// </summary>
    internal abstract class RateAppBase : ModelBase
    {
        /// <summary>
        /// Quante volte si è già chiesto di valutare l'app
        /// </summary>
        internal int rateCount;

        internal abstract int maxRateCount { get; }

        private protected abstract bool ShouldAskNow();

        /// <summary>
        /// Vero se ora va chiesto di valutare l'app; la richiesta viene contata e salvata
        /// </summary>
        internal bool Ask()
        {
            if (rateCount >= maxRateCount || !ShouldAskNow()) return false;

            rateCount++;
            Save();
            return true;
        }
    }
}

// Le estensioni condivise che RateApp importa: non ne chiama nessuna, lo spazio dei nomi basta
namespace CalveNor.Shared.Extensions
{
}
