/*
 * Small string helpers: ToInt turns failed parses into 0, and RemoveNonNumericChars keeps only
 * characters that char.IsDigit accepts.
 */
using System.Linq;

namespace Infra.TypeExtension
{
    public static class StringExtension
    {
        public static int ToInt(this string valor)
        {
            // Null, "12a" or a value outside the int range all give 0, the same as "0".
            return int.TryParse(valor, out int resultado) ? resultado : 0;
        }

        public static string RemoveNonNumericChars(this string valor)
        {
            return new string(valor.Where(char.IsDigit).ToArray());
        }
    }
}
