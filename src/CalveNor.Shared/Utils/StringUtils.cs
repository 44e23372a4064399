/*
 * Counts how often a character appears in a string, and turns capitalised words into lower snake
 * case one character at a time.
 */
using System.Linq;
using System.Text;

namespace CalveNor.Shared.Utils
{
    internal static class StringUtils
    {
        /// <summary>
        /// Quante volte il carattere compare nella stringa
        /// </summary>
        internal static int CountLetterInString(string testo, char lettera)
        {
            return testo.Count(c => c == lettera);
        }

        /// <summary>
        /// "NotRequired" -> "not_required"
        /// </summary>
        internal static string ToSnakeCase(string testo)
        {
            var risultato = new StringBuilder();
            for (int i = 0; i < testo.Length; i++)
            {
                var c = testo[i];
                if (char.IsUpper(c))
                {
                    // Every capital after the first character gets its own underscore, even when
                    // capitals follow each other: "ABc" gives "a_bc", and "ID" gives "i_d".
                    if (i > 0) risultato.Append('_');
                    risultato.Append(char.ToLowerInvariant(c));
                }
                else
                {
                    risultato.Append(c);
                }
            }
            return risultato.ToString();
        }
    }
}
