using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Summary;

namespace CALRIBEX.TELRARA.Model.Statistics
{
    class StatisticOrganiser
    {
        #region Private

        /// <summary>
        /// Week keys for both the generated slots and the raw stats come from this one helper, so
        /// every raw date maps to a key that the slot loop also produces.
        /// </summary>
        static DateTime GetStartDateForWeek(DateTime date)
        {
            return date.StartOfWeek(DayOfWeek.Sunday);
        }

        /// <summary>
        /// Month bucket key: 17 Mar 2014 14:05 becomes 1 Mar 2014 00:00, so the time of day is
        /// dropped as well.
        /// </summary>
        static DateTime GetStartDateForMonth(DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }

        /// <summary>
        /// Year bucket key: any date in 2014 becomes 1 Jan 2014 00:00.
        /// </summary>
        static DateTime GetStartDateForYear(DateTime date)
        {
            return new DateTime(date.Year, 1, 1);
        }

        #endregion             

        #region Internal

        /// <summary>
        /// Returns one entry per day, week, month or year that overlaps [start, end), with zero for
        /// periods without hits, sorted by Start. Any zoom level other than the four listed throws
        /// NotImplementedException.
        /// </summary>
        internal static IEnumerable<CalculatedStatistic> FillGaps(IEntity entity, IEnumerable<CalculatedStatistic> rawStats, SummaryZoomLevel zoomLevel, DateTime start, DateTime end)
        {
            switch (zoomLevel)
            {
                case SummaryZoomLevel.Daily:
                    return FillGapsDaily(entity, rawStats, start, end);

                case SummaryZoomLevel.Weekly:
                    return FillGapsWeekly(entity, rawStats, start, end);

                case SummaryZoomLevel.Monthly:
                    return FillGapsMonthly(entity, rawStats, start, end);

                case SummaryZoomLevel.Yearly:
                    return FillGapsYearly(entity, rawStats, start, end);

                default:
                    throw new NotImplementedException();
            }
        }

        #region Statistics Daily, Weekly, Montly, Yearly

        /// <summary>
        /// Keys are start, start + 1 day, and so on, with the time of day of start kept. Each raw
        /// Start must equal one of these keys exactly, or the indexer throws KeyNotFoundException.
        /// </summary>
        static IEnumerable<CalculatedStatistic> FillGapsDaily(IEntity entity, IEnumerable<CalculatedStatistic> rawStats, DateTime start, DateTime end)
        {
            //create a result Dictionary containing all dates for the specified range
            var result = new Dictionary<DateTime, CalculatedStatistic>();

            // end is exclusive: with start 1 Mar and end 4 Mar this yields 1, 2 and 3 Mar. If
            // start >= end, no slots are made.
            for (DateTime date = start; date < end; date = date.AddDays(1.0))
            {
                var item = new CalculatedStatistic();
                item.Start = date;
                item.Label = date.ToString("dd MMM yyyy", System.Globalization.CultureInfo.CurrentUICulture);
                result.Add(date, item);
            }

            // A null rawStats still returns the full zero-filled range.
            if (rawStats != null)
            {
                //insert or increment values for each single raw stat
                foreach (var rawStat in rawStats)
                {
                    // += rather than assignment, so several raw stats on the same day are summed.
                    result[rawStat.Start].Value += rawStat.Value;
                }
            }

            //return in ascending order
            return result.Values.OrderBy(i => i.Start);
        }

        /// <summary>
        /// The first slot is the week start on or before start, so a partly covered first week is
        /// still included.
        /// </summary>
        static IEnumerable<CalculatedStatistic> FillGapsWeekly(IEntity entity, IEnumerable<CalculatedStatistic> rawStats, DateTime start, DateTime end)
        {
            //create a result Dictionary containing all weeks in range
            var result = new Dictionary<DateTime, CalculatedStatistic>();

            // Stepping 7 days from a week start keeps every key on the same weekday that
            // GetStartDateForWeek returns for raw dates.
            for (DateTime date = GetStartDateForWeek(start); date < end; date = date.AddDays(7.0))
            {
                var item = new CalculatedStatistic();
                item.Start = date;
                // The label uses the slot's own year, so a week that begins in late December
                // carries that December's year.
                item.Label = string.Format("wk {0} {1}", date.GetWeekOfYear(DayOfWeek.Sunday), date.Year);
                result.Add(date, item);
            }

            if (rawStats != null)
            {
                //insert or increment values for each single raw stat
                foreach (var rawStat in rawStats)
                {
                    // Raw stats are rebucketed here, so daily values fold into their week. A week
                    // start outside the generated slots throws KeyNotFoundException.
                    var date = GetStartDateForWeek(rawStat.Start);
                    result[date].Value += rawStat.Value;
                }
            }

            //return in ascending order
            return result.Values.OrderBy(i => i.Start);
        }

        /// <summary>
        /// Slots begin on day 1 of start's month. With start 15 Mar and end 10 May the keys are 1
        /// Mar, 1 Apr and 1 May.
        /// </summary>
        static IEnumerable<CalculatedStatistic> FillGapsMonthly(IEntity entity, IEnumerable<CalculatedStatistic> rawStats, DateTime start, DateTime end)
        {
            //create a result Dictionary containing all months in range
            var result = new Dictionary<DateTime, CalculatedStatistic>();

            for (DateTime date = GetStartDateForMonth(start); date < end; date = date.AddMonths(1))
            {
                var item = new CalculatedStatistic();
                item.Start = date;
                item.Label = date.ToString("MMM yyyy", System.Globalization.CultureInfo.CurrentUICulture);
                result.Add(date, item);
            }

            if (rawStats != null)
            {
                //insert or increment values for each single raw stat
                foreach (var rawStat in rawStats)
                {
                    // Raw stats may already be per month or per day; both collapse onto day 1 and
                    // are summed.
                    var date = GetStartDateForMonth(rawStat.Start);
                    result[date].Value += rawStat.Value;
                }
            }

            //return in ascending order
            return result.Values.OrderBy(i => i.Start);
        }

        /// <summary>
        /// Slots begin on 1 Jan of start's year. With start mid 2012 and end mid 2014 the keys are
        /// 2012, 2013 and 2014.
        /// </summary>
        static IEnumerable<CalculatedStatistic> FillGapsYearly(IEntity entity, IEnumerable<CalculatedStatistic> rawStats, DateTime start, DateTime end)
        {
            //create a result Dictionary containing all years in range
            var result = new Dictionary<DateTime, CalculatedStatistic>();

            for (DateTime date = GetStartDateForYear(start); date < end; date = date.AddYears(1))
            {
                var item = new CalculatedStatistic();
                item.Start = date;
                item.Label = date.Year.ToString();
                result.Add(date, item);
            }

            if (rawStats != null)
            {
                //insert or increment values for each single raw stat                        
                foreach (var rawStat in rawStats)
                {
                    // Every raw date in a year is summed into that year's 1 Jan key.
                    var date = GetStartDateForYear(rawStat.Start);
                    result[date].Value += rawStat.Value;
                }
            }

            //return in ascending order
            return result.Values.OrderBy(i => i.Start);
        }

        #endregion

        /// <summary>
        /// Same dispatch as the overload that takes an entity, and the same zero-filled, ascending
        /// result.
        /// </summary>
        internal static IEnumerable<CalculatedStatistic> FillGaps(IEnumerable<CalculatedStatistic> rawStats, SummaryZoomLevel zoomLevel, DateTime start, DateTime end)
        {
            switch (zoomLevel)
            {
                case SummaryZoomLevel.Daily:
                    return FillGapsDaily(rawStats, start, end);

                case SummaryZoomLevel.Weekly:
                    return FillGapsWeekly(rawStats, start, end);

                case SummaryZoomLevel.Monthly:
                    return FillGapsMontly(rawStats, start, end);

                case SummaryZoomLevel.Yearly:
                    return FillGapsYearly(rawStats, start, end);
                    
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Raw Start values must match start + n days exactly, including time of day, or the lookup
        /// throws.
        /// </summary>
        static IEnumerable<CalculatedStatistic> FillGapsDaily(IEnumerable<CalculatedStatistic> rawStats, DateTime start, DateTime end)
        {
            //create a result Dictionary containing all dates for the specified range
            var result = new Dictionary<DateTime, CalculatedStatistic>();

            for (DateTime date = start; date < end; date = date.AddDays(1.0))
            {
                var item = new CalculatedStatistic();
                item.Start = date;
                item.Label = date.ToString("dd MMM yyyy", System.Globalization.CultureInfo.CurrentUICulture);
                result.Add(date, item);
            }

            if (rawStats != null)
            {
                //insert or increment values for each single raw stat
                foreach (var rawStat in rawStats)
                {
                    result[rawStat.Start].Value += rawStat.Value;
                }
            }

            //return in ascending order
            return result.Values.OrderBy(i => i.Start);
        }

        static IEnumerable<CalculatedStatistic> FillGapsWeekly(IEnumerable<CalculatedStatistic> rawStats, DateTime start, DateTime end)
        {
            //create a result Dictionary containing all weeks in range
            var result = new Dictionary<DateTime, CalculatedStatistic>();

            // The first key is the week start on or before start, so raw dates early in start's
            // week still find a slot.
            for (DateTime date = GetStartDateForWeek(start); date < end; date = date.AddDays(7.0))
            {
                var item = new CalculatedStatistic();
                item.Start = date;
                item.Label = string.Format("wk {0} {1}", date.GetWeekOfYear(DayOfWeek.Sunday), date.Year);
                result.Add(date, item);
            }

            if (rawStats != null)
            {
                //insert or increment values for each single raw stat
                foreach (var rawStat in rawStats)
                {
                    var date = GetStartDateForWeek(rawStat.Start);
                    result[date].Value += rawStat.Value;
                }
            }

            //return in ascending order
            return result.Values.OrderBy(i => i.Start);
        }

        static IEnumerable<CalculatedStatistic> FillGapsMontly(IEnumerable<CalculatedStatistic> rawStats, DateTime start, DateTime end)
        {
            //create a result Dictionary containing all months in range
            var result = new Dictionary<DateTime, CalculatedStatistic>();

            // The first key is day 1 of start's month.
            for (DateTime date = GetStartDateForMonth(start); date < end; date = date.AddMonths(1))
            {
                var item = new CalculatedStatistic();
                item.Start = date;
                item.Label = date.ToString("MMM yyyy", System.Globalization.CultureInfo.CurrentUICulture);
                result.Add(date, item);
            }

            if (rawStats != null)
            {
                //insert or increment values for each single raw stat
                foreach (var rawStat in rawStats)
                {
                    var date = GetStartDateForMonth(rawStat.Start);
                    result[date].Value += rawStat.Value;
                }
            }

            //return in ascending order
            return result.Values.OrderBy(i => i.Start);
        }

        static IEnumerable<CalculatedStatistic> FillGapsYearly(IEnumerable<CalculatedStatistic> rawStats, DateTime start, DateTime end)
        {
            //create a result Dictionary containing all years in range
            var result = new Dictionary<DateTime, CalculatedStatistic>();

            // The first key is 1 Jan of start's year.
            for (DateTime date = GetStartDateForYear(start); date < end; date = date.AddYears(1))
            {
                var item = new CalculatedStatistic();
                item.Start = date;
                item.Label = date.Year.ToString();
                result.Add(date, item);
            }

            if (rawStats != null)
            {
                //insert or increment values for each single raw stat                        
                foreach (var rawStat in rawStats)
                {
                    var date = GetStartDateForYear(rawStat.Start);
                    result[date].Value += rawStat.Value;
                }
            }

            //return in ascending order
            return result.Values.OrderBy(i => i.Start);
        }

        #endregion  
    }
}
