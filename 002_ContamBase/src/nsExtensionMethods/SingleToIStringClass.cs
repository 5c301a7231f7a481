/*
 * Formats a float with the invariant culture, so 1.5f with "F2" gives "1.50" under any machine
 * locale.
 */
using System.Globalization;

namespace ContamBase.nsExtensionMethods
{
    public static class SingleToIStringClass
    {
        public static string ToIString(this float value, string format)
        {
            return value.ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
