using System.Collections;
using CalveNor.Shared.Models;

namespace CalveNor.Shared.Login
{
    internal enum NecessityStatus
    {
        None,
        Required,
        NotRequired
    }

    internal enum ConsentStatus
    {
        Unknown,
        Obtained
    }

    /// <summary>
    /// Lo stato del consenso alla pubblicità: se serve chiederlo e se l'utente l'ha già dato.
    /// </summary>
    internal class ConsentInfo
    {
        internal static ConsentInfo instance { get; } = new ConsentInfo();

        internal NecessityStatus NecessityStatus { get; private set; }
        internal ConsentStatus Status { get; private set; }

        /// <summary>
        /// Chiede lo stato del consenso: la risposta si dà nel popup d'inizio (MenuStart),
        /// qui si legge quella già data.
        /// </summary>
        internal IEnumerator AskCo()
        {
            var consensoDato = User.instance.startConsentGiven;
            NecessityStatus = consensoDato ? NecessityStatus.NotRequired : NecessityStatus.Required;
            Status = consensoDato ? ConsentStatus.Obtained : ConsentStatus.Unknown;
            yield break;
        }
    }
}
