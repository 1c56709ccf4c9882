using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Workflow;
using System.Linq.Expressions;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Scheduling
{
    public class ScheduleSettings
    {
        /// <summary>
        /// Built once when the type loads, so its StartDate is the time of first use, not of each
        /// read.
        /// </summary>
        public static readonly ScheduleSettings Default = new ScheduleSettings(DaysOfWeek.All, DateTime.Now, null, (int)ScheduleInterval.Immediately);

        public ScheduleSettings() { }

        public ScheduleSettings(DaysOfWeek days, DateTime startdate, DateTime? enddate, int interval)
        {
            this.Days = days;
            this.StartDate = startdate;
            this.EndDate = enddate;
            // Interval is a step in minutes used to build the day's run times; Immediately (0) picks the
            // day-only path.
            this.Interval = (ScheduleInterval)interval;
        }

        /// <summary>
        /// Maps the framework DayOfWeek to the matching flag in Days.
        /// </summary>
        private bool IsSet(DayOfWeek day)
        {
            DaysOfWeek bit = DaysOfWeek.Sunday;
            switch (day)
            {
                case DayOfWeek.Sunday: bit = DaysOfWeek.Sunday; break;
                case DayOfWeek.Monday: bit = DaysOfWeek.Monday; break;
                case DayOfWeek.Tuesday: bit = DaysOfWeek.Tuesday; break;
                case DayOfWeek.Wednesday: bit = DaysOfWeek.Wednesday; break;
                case DayOfWeek.Thursday: bit = DaysOfWeek.Thursday; break;
                case DayOfWeek.Friday: bit = DaysOfWeek.Friday; break;
                case DayOfWeek.Saturday: bit = DaysOfWeek.Saturday; break;
            }

            return (Days & bit) == bit;
        }

        /// <summary>
        /// Returns the next run time, or null when no day is selected or the result falls after
        /// EndDate.
        /// </summary>
        public virtual DateTime? NextDate()
        {
            DateTime time;
            if (this.Days == DaysOfWeek.None)
                return null;        

            // Finds the first selected day within a week, starting today or at a future start
            // date. Today means run now; the start day keeps the start time.
            if (Interval == ScheduleInterval.Immediately)
            {
                if (StartDate > DateTime.Now)
                    time = StartDate.Date;
                else
                    time = DateTime.Today;

                for (int i = 0; i < 7; i++)
                {
                    if (this.IsSet(time.DayOfWeek))
                        break;

                    time = time.AddDays(1);
                }

                if (time == DateTime.Today)
                    time = DateTime.Now;
                else if (time == StartDate.Date)
                    time = StartDate;
            }        
            else
            {
                int i = 0;
                var periodlist = new List<TimeSpan>();
                // Slots repeat the start time's clock every Interval minutes for one day, e.g.
                // start 08:30 with 60 gives 08:30, 09:30 … 07:30: 24 times.
                while(i < (int)ScheduleInterval.OncePerDay)
                {
                    periodlist.Add(StartDate.AddMinutes(i).TimeOfDay);
                    i += (int)Interval;
                }
            
                // A future start begins its search on the start day. Otherwise today is used if a
                // slot is still ahead, else tomorrow.
                if (StartDate > DateTime.Now)
                    time = StartDate.Date;
                else
                {
                    DateTime today = DateTime.Today;
                    Boolean isAvailable = false;
                    foreach (var p in periodlist)
                    {
                        if (today.Add(p) > DateTime.Now)
                        {
                            isAvailable = true;
                            break;
                        }                                            
                    }

                    if (isAvailable)
                        time = DateTime.Today;
                    else
                        time = DateTime.Today.AddDays(1);
                }

                for (int dayOffset = 0; dayOffset < 7; dayOffset++)
                {
                    if (this.IsSet(time.DayOfWeek))
                        break;

                    time = time.AddDays(1);
                }

                // Takes the earliest slot on the chosen day that is neither before StartDate nor
                // past. If none fits, time stays at midnight.
                foreach (var slot in periodlist.OrderBy(t => t.Ticks))
                {
                    DateTime date = time.AddTicks(slot.Ticks);

                    if (date >= StartDate && date >= DateTime.Now)
                    {
                        time = date;
                        break;
                    }                 
                }
            }

            // EndDate covers its whole day: only times from the next midnight on are rejected.
            if (EndDate != null && time >= EndDate.Value.AddDays(1))
                return null;
            else
                return time;
        }     

        [PersistedState]
        public virtual DaysOfWeek Days { get; set; }

        [PersistedState]
        [PropertyContext("DateTime")]
        public virtual DateTime? EndDate { get; set; }

        [PersistedState]
        public virtual ScheduleInterval Interval { get; set; }

        [PersistedState]
        [PropertyContext("DateTime")]
        public virtual DateTime StartDate { get; set; }
    }
}
