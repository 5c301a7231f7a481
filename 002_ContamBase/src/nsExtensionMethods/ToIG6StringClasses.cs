using System.Globalization;

namespace ContamBase.nsExtensionMethods
{
    public static class SingleToIG6StringClass
    {
        /// <summary>
        /// Six significant digits in the invariant culture, the form numbers take in project files.
        /// </summary>
        public static string ToIG6String(this float value)
        {
            return value.ToString("G6", CultureInfo.InvariantCulture);
        }
    }

    public static class DoubleToIG6StringClass
    {
        /// <summary>
        /// Six significant digits in the invariant culture, the form numbers take in project files.
        /// </summary>
        public static string ToIG6String(this double value)
        {
            return value.ToString("G6", CultureInfo.InvariantCulture);
        }
    }
}
