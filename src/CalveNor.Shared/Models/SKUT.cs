namespace CalveNor.Shared.Models
{
    /// <summary>
    /// Tiene i modelli dell'app: l'utente, caricato dai PlayerPrefs la prima volta che serve.
    /// </summary>
    internal class SKUT
    {
        private static SKUT instance;
        private User user;

        internal static SKUT Instance
        {
            get
            {
                if (instance == null) instance = new SKUT();
                return instance;
            }
        }

        internal User skutUser
        {
            get
            {
                if (user == null)
                {
                    user = new User();
                    user.Load();
                }
                return user;
            }
        }
    }
}
