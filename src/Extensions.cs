using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace DatabazeParkourovychSpotu
{
    /// <summary>
    /// Pomocné funkce pro text (bez WPF, aby je mohly používat i databázové třídy).
    /// </summary>
    public static partial class Extensions
    {
        /// <summary>
        /// URL tvar názvu spotu (složka náhledů): malá písmena bez diakritiky, ostatní znaky jako jedna pomlčka.
        /// Např. "Stodůlky – zídky" → "stodulky-zidky".
        /// </summary>
        public static string CreateUrl(string nazev)
        {
            string bezDiakritiky = new string(nazev.ToLowerInvariant().Normalize(NormalizationForm.FormD)
                .Where(znak => CharUnicodeInfo.GetUnicodeCategory(znak) != UnicodeCategory.NonSpacingMark).ToArray());

            return Regex.Replace(bezDiakritiky, "[^a-z0-9]+", "-").Trim('-');
        }

        /// <summary>
        /// Jednosměrný hash hesla (SHA-256 z UTF-8) jako malá hexadecimální čísla.
        /// </summary>
        public static string HashPassword(this string heslo)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(heslo)).Select(b => b.ToString("x2")));
            }
        }
    }
}
