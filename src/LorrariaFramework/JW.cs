using System;
using System.Text;

namespace JWC
{
    public static class JW
    {
        /// <summary>
        /// Codifica e decodifica Base64 delle stringhe (UTF-8); in safeMode usa l'alfabeto sicuro per URL e nomi di file ('-' e '_', senza '=').
        /// </summary>
        public static class Base64
        {
            public static string ToBase64(string stringa, bool safeMode = false)
            {
                string base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(stringa));
                if (safeMode)
                    base64 = base64.TrimEnd('=').Replace('+', '-').Replace('/', '_');
                return base64;
            }

            public static string FromBase64(string stringa, bool safeMode = false)
            {
                if (safeMode)
                {
                    stringa = stringa.Replace('-', '+').Replace('_', '/');
                    stringa = stringa.PadRight(stringa.Length + (4 - stringa.Length % 4) % 4, '=');
                }
                return Encoding.UTF8.GetString(Convert.FromBase64String(stringa));
            }
        }
    }
}
