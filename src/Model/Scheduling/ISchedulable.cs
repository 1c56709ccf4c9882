/*
 * Sets a schedule from days of the week, a start, an optional end and an interval, and reads it
 * back as ScheduleSettings.
 */
using System;

namespace CALRIBEX.TELRARA.Model.Scheduling
{
    public interface ISchedulable
    {
        void SetSchedule(DaysOfWeek days, DateTime startdate, DateTime? enddate, int interval);
        ScheduleSettings GetSchedule();
    }
}
