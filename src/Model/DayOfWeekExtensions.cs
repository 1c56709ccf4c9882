using System;

namespace CALRIBEX.TELRARA.Model
{
    public static class DayOfWeekExtensions
    {
        /// <summary>
        /// Maps a System.DayOfWeek to its DaysOfWeek flag and checks that the flag is set in the
        /// mask.
        /// </summary>
        public static bool IsSet(this DaysOfWeek dayOfWeek, DayOfWeek day)
        {
            DaysOfWeek value = DaysOfWeek.None;

            switch (day)
            {
                case System.DayOfWeek.Sunday:
                    value = DaysOfWeek.Sunday;
                    break;

                case System.DayOfWeek.Monday:
                    value = DaysOfWeek.Monday;
                    break;

                case System.DayOfWeek.Tuesday:
                    value = DaysOfWeek.Tuesday;
                    break;

                case System.DayOfWeek.Wednesday:
                    value = DaysOfWeek.Wednesday;
                    break;

                case System.DayOfWeek.Thursday:
                    value = DaysOfWeek.Thursday;
                    break;

                case System.DayOfWeek.Friday:
                    value = DaysOfWeek.Friday;
                    break;

                case System.DayOfWeek.Saturday:
                    value = DaysOfWeek.Saturday;
                    break;
            }

            // For a day value outside the seven cases, value stays None and the test always
            // returns true.
            return (dayOfWeek & value) == value;
        }
    }
}
