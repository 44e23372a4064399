using UnityEngine;

namespace CalveNor.Shared.Maintenance
{
    /// <summary>
    /// Gestore della manutenzione (app ferma per aggiornamenti lato server).
    /// </summary>
    internal class MaintenanceManager
    {
    }
}

namespace CalveNor.Shared.FirebaseInitializer
{
    /// <summary>
    /// Parte Firebase della pubblicità.
    /// </summary>
    internal class FireBaseADSCore
    {
    }
}

namespace CalveNor.Shared.ABTests
{
    /// <summary>
    /// Gestore degli A/B test dell'app.
    /// </summary>
    internal class ABTestManager
    {
    }
}

namespace CalveNor.Shared.Runner
{
    /// <summary>
    /// Componente su cui girano gli script LeanTween del caricamento.
    /// </summary>
    internal class LeanScriptControllerv2 : MonoBehaviour
    {
    }
}

namespace CalveNor.TalviDex.Loader
{
    /// <summary>
    /// Gestore della visibilità delle viste.
    /// </summary>
    internal class VisibilityManager
    {
    }

    /// <summary>
    /// Gestore delle sfide.
    /// </summary>
    internal class ChallangeManager
    {
    }
}
