/*
 * Run intervals in minutes: OncePerDay is 1440 = 24 × 60, and TwoTimesPerDay is 720 = 1440 / 2.
 */
using System.Dynamic;

namespace CALRIBEX.TELRARA.Model.Scheduling
{
    public enum ScheduleInterval
    {
        Immediately=0,
        EveryHour = 60,
        FourTimesPerDay = 360,
        TwoTimesPerDay = 720,
        OncePerDay = 1440
    }
}
