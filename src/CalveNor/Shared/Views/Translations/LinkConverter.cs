using System.Globalization;
using System.Linq;
using UnityEngine;

namespace CalveNor.Shared.Views.Translations
{
    public static class LinkConverter
    {
        /// <summary>
        /// An url stays as it is; an id becomes its path in the device's language (e.g. "0_terms" in English: "en/0_terms")
        /// </summary>
        public static string ConvertToTermsLink(string linkID)
        {
            // Anything containing "://" is taken to be a full url.
            if (linkID.Contains("://"))
                return linkID;
            // Matches the system language's enum name to a neutral culture's English name. For
            // example, Italian gives "it/0_terms"; no match gives "en".
            CultureInfo lingua = CultureInfo.GetCultures(CultureTypes.NeutralCultures).FirstOrDefault(c => c.EnglishName == Application.systemLanguage.ToString());
            return (lingua != null ? lingua.TwoLetterISOLanguageName : "en") + "/" + linkID;
        }
    }
}
