using System;
using System.Globalization;

namespace ContamBase.nsDate
{
    public static class DateExtensions
    {
        /// <summary>
        /// Day of the year (1 = January 1st, no leap day) as the month's short name and the day,
        /// for example 32 gives Feb01.
        /// </summary>
        public static string IntDateToStringDate(this short day)
        {
            return new DateTime(2001, 1, 1).AddDays(day - 1).ToString("MMMdd", CultureInfo.InvariantCulture);
        }
    }
}
