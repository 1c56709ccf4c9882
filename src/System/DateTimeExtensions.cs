using System.Globalization;

namespace System
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Midnight of the first day of the week the date falls in, for weeks that start on
        /// startOfWeek.
        /// </summary>
        public static DateTime StartOfWeek(this DateTime date, DayOfWeek startOfWeek)
        {
            int days = (7 + (date.DayOfWeek - startOfWeek)) % 7;
            return date.Date.AddDays(-days);
        }

        /// <summary>
        /// The week number (1-53) for weeks that start on firstDayOfWeek; week 1 holds 1 January.
        /// </summary>
        public static int GetWeekOfYear(this DateTime date, DayOfWeek firstDayOfWeek)
        {
            return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, firstDayOfWeek);
        }
    }
}
