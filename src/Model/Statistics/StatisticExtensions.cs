using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Statistics;
using CALRIBEX.TELRARA.Model.Summary;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALRIBEX.TELRARA.Model.Statistics
{
    /// <summary>
    /// Extension helpers that record hits and turn per-period statistics into chart points for the
    /// range set on a data block.
    /// </summary>
    [VirtualEntity]
    public static class StatisticExtensions
    {
        public static void Hit(this IStatisticable sender, string groupName)
        {
            sender.Hit(groupName,1);
        }
        public static void Hit(this IStatisticable sender, string groupName, int amount)
        {
            sender.Hit(groupName,DateTime.Now, amount);
        }
        public static void Hit(this IStatisticable sender, string groupName, DateTime date)
        {
            sender.Hit(groupName, date, 1);
        }
        /// <summary>
        /// Passing true to GetByName gets or creates the group, so a first hit on an unknown group
        /// name still records.
        /// </summary>
        public static void Hit(this IStatisticable sender, string groupName, DateTime date, int amount)
        {
            StatisticGroup.GetByName(groupName, true).Hit(sender, date, amount);
        }

        public static int GetStatisticsCount(this IStatisticable sender, string groupname, DateTime start,DateTime end) 
        {
            return Statistic.GetCount(sender, groupname, start, end);
        }
        /// <summary>
        /// Sums per-item counts; an empty sequence gives 0, and a null element would throw.
        /// </summary>
        public static int GetStatisticsCount(this IEnumerable<IStatisticable> sender, string groupname, DateTime start,DateTime end)
        {
            int result = 0;
            foreach (var x in sender)
                result += x.GetStatisticsCount(groupname, start, end);
            return result;
        }
        public static void AddPoints(this XYDataBlock<DateTime,float> sender, Statistic statistic)
        {
            IRangeSelector range = sender.GetRangeSelector();
            DateTime start = range.StartDate;
            DateTime end = range.EndDate;
            foreach (CalculatedStatistic stat in statistic.GetStatistics(range.ZoomLevel, start, end))
                sender.AddPoint(stat.Label, stat.Start, stat.Value);
        }
        /// <summary>
        /// A missing group is not created here (false); the empty series from FillGaps keeps the
        /// chart's periods on the axis.
        /// </summary>
        public static void AddPoints(this XYDataBlock<DateTime, float> sender, string groupName)
        {
            IRangeSelector range = sender.GetRangeSelector();
            DateTime start = range.StartDate;
            DateTime end = range.EndDate;
            StatisticGroup sg = StatisticGroup.GetByName(groupName, false);
            IEnumerable<CalculatedStatistic> stats;
            if (sg != null)
                stats = sg.GetStatistics(range.ZoomLevel, start, end);
            else
                stats = StatisticOrganiser.FillGaps(null, range.ZoomLevel, start, end);
            foreach (CalculatedStatistic stat in stats)
                sender.AddPoint(stat.Label, stat.Start, stat.Value);
        }
        /// <summary>
        /// Unlike the untyped overload, points are added without labels.
        /// </summary>
        public static void AddPoints<T>(this XYDataBlock<DateTime, float> sender, string groupName) where T : IStatisticable
        {
            IRangeSelector range = sender.GetRangeSelector();
            DateTime start = range.StartDate;
            DateTime end = range.EndDate;
            StatisticGroup sg = StatisticGroup.GetByName(groupName,false);
            IEnumerable<CalculatedStatistic> stats;
            if (sg != null)
                stats = sg.GetStatistics<T>(range.ZoomLevel,start,end);
            else
                stats = StatisticOrganiser.FillGaps(null, range.ZoomLevel, start, end);
            foreach (CalculatedStatistic stat in stats)
                sender.AddPoint(stat.Start, stat.Value);
        }
        /// <summary>
        /// With no stored statistic for this owner, FillGaps still yields the periods of the range,
        /// so the chart never goes blank.
        /// </summary>
        public static void AddPoints(this XYDataBlock<DateTime, float> sender, IStatisticable owner, string groupName)
        {
            IRangeSelector range = sender.GetRangeSelector();
            DateTime start = range.StartDate;
            DateTime end = range.EndDate;
            Statistic stats = Statistic.GetStatistics(owner, groupName, start, end);
            IEnumerable<CalculatedStatistic> statdata;
            if (stats != null)
                statdata = stats.GetStatistics(range.ZoomLevel, start, end);
            else
                statdata = StatisticOrganiser.FillGaps(owner, null, range.ZoomLevel, start, end);
            foreach (CalculatedStatistic stat in statdata)
                sender.AddPoint(stat.Label, stat.Start, stat.Value);
        }
        public static void AddPoints(this XYDataBlock<DateTime, float> sender, IEnumerable<IStatisticable> owner, string groupName)
        {
            IRangeSelector range = sender.GetRangeSelector();
            DateTime start = range.StartDate;
            DateTime end = range.EndDate;
            // Keyed by period start so that items sharing a period are added into one point, e.g.
            // values 3 and 4 for the same start give 7.
            Dictionary<DateTime, CalculatedStatistic> summary = new Dictionary<DateTime, CalculatedStatistic>();
            foreach (IStatisticable item in owner)
            {
                Statistic stats = Statistic.GetStatistics(item,groupName, start, end);
                if (stats != null)
                {
                    foreach (CalculatedStatistic stat in stats.GetStatistics(range.ZoomLevel, start, end))
                    {
                        if (!summary.ContainsKey(stat.Start))
                            summary.Add(stat.Start, new CalculatedStatistic() { Start = stat.Start });

                        // The sum is an int, so very large combined totals can overflow.
                        summary[stat.Start].Value += stat.Value;
                    }
                }
            }
            // Gaps are filled after merging, then sorted by start, because dictionary order is not
            // guaranteed.
            foreach (CalculatedStatistic stat in StatisticOrganiser.FillGaps(summary.Values,range.ZoomLevel,range.StartDate,range.EndDate).OrderBy(i=>i.Start))
                sender.AddPoint(stat.Start, stat.Value);
        }
    }
}
