using System;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// A set of week days, one flag per System.DayOfWeek, starting with Sunday.
    /// </summary>
    [Flags]
    public enum DaysOfWeek
    {
        None = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,
        All = Sunday | Monday | Tuesday | Wednesday | Thursday | Friday | Saturday
    }
}
