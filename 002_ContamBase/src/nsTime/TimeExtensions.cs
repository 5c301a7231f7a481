namespace ContamBase.nsTime
{
    public static class TimeExtensions
    {
        /// <summary>
        /// Seconds since midnight as hh:mm:ss.
        /// </summary>
        public static string IntTimeToStringTime(this int seconds)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }
    }
}
