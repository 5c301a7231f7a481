using System.Globalization;

namespace ContamBase.nsUnits
{
    /// <summary>
    /// Direction of a unit conversion: from the archived SI value to the unit shown, or back.
    /// </summary>
    public enum UnitDirection
    {
        ToDisplay,
        ToArchive
    }

    /// <summary>
    /// Unit sets; each member is the unit code that set uses.
    /// </summary>
    public enum nsUNIT_SET
    {
        /// <summary>kJ/h·m², code 3 of the heat gains units</summary>
        usCOMMON_SI = 3
    }

    /// <summary>
    /// Converts between SI values and the units of one kind. Each factor is the size of the unit
    /// in SI units, indexed by the unit code, the order of the kind's labels in UnitsStringsHTML.
    /// </summary>
    internal static class UnitFactors
    {
        internal static double Convert(double value, double[] factors, short units, UnitDirection direction)
        {
            return direction == UnitDirection.ToDisplay ? value / factors[units] : value * factors[units];
        }
    }

    public static class LengthConverter
    {
        /// <summary>m, ft, cm, in, mm, dm, µm</summary>
        private static readonly double[] factors = { 1, 0.3048, 0.01, 0.0254, 0.001, 0.1, 1e-6 };

        public static double UnitConvert(double value, short units, UnitDirection direction)
        {
            return UnitFactors.Convert(value, factors, units, direction);
        }
    }

    public static class Leak3Converter
    {
        /// <summary>m²/m², in²/ft², cm²/m²</summary>
        private static readonly double[] factors = { 1, 0.00064516 / 0.09290304, 1e-4 };

        public static double UnitConvert(double value, short units, UnitDirection direction)
        {
            return UnitFactors.Convert(value, factors, units, direction);
        }
    }

    public static class HeatGainsConverter
    {
        /// <summary>W/m², BTU/h/ft², W/ft², kJ/h·m²</summary>
        private static readonly double[] factors = { 1, 0.29307107 / 0.09290304, 1 / 0.09290304, 1 / 3.6 };

        public static double UnitConvert(double value, short units, UnitDirection direction)
        {
            return UnitFactors.Convert(value, factors, units, direction);
        }
    }

    public static class NumberFormater
    {
        /// <summary>
        /// A number with at most six significant digits in the current culture, the form the
        /// view models show and parse back.
        /// </summary>
        public static string Format(double value)
        {
            return value.ToString("G6", CultureInfo.CurrentCulture);
        }
    }
}
