using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CALRIBEX.TELRARA.Model.Statistics;
using CALRIBEX.TELRARA.Model.Statistics.Charting;
using CALRIBEX.TELRARA.Model.Summary;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    public class StatisticsTests
    {
        /// <summary>
        /// StatisticOrganiser.FillGaps(rawStats, zoomLevel, start, end), the roll-up behind every
        /// statistic query (internal).
        /// </summary>
        private static List<CalculatedStatistic> FillGaps(IEnumerable<CalculatedStatistic> raw, SummaryZoomLevel zoom, DateTime start, DateTime end)
        {
            // FillGaps is internal, so it is reached by reflection. The name and parameter types
            // must match exactly, or GetMethod returns null and Invoke throws.
            var organiser = typeof(Statistic).Assembly.GetType("CALRIBEX.TELRARA.Model.Statistics.StatisticOrganiser");
            var fill = organiser.GetMethod("FillGaps", BindingFlags.Static | BindingFlags.NonPublic, null,
                new[] { typeof(IEnumerable<CalculatedStatistic>), typeof(SummaryZoomLevel), typeof(DateTime), typeof(DateTime) }, null);
            return ((IEnumerable<CalculatedStatistic>)fill.Invoke(null, new object[] { raw, zoom, start, end })).ToList();
        }

        [Fact]
        public void DailyHitsRollUpIntoSundayWeeksWithEmptyWeeksFilled()
        {
            var raw = new[]
            {
                new CalculatedStatistic { Start = new DateTime(2014, 3, 3), Value = 2 },   // Monday
                new CalculatedStatistic { Start = new DateTime(2014, 3, 8), Value = 3 },   // Saturday, same week
                new CalculatedStatistic { Start = new DateTime(2014, 3, 18), Value = 4 },
            };

            var weeks = FillGaps(raw, SummaryZoomLevel.Weekly, new DateTime(2014, 3, 4), new DateTime(2014, 3, 20));

            // Weeks start on Sunday. Both 3 March and the query start, 4 March, fall in the week
            // of 2 March, and 20 March falls in the week of 16 March.
            Assert.Equal(new[] { new DateTime(2014, 3, 2), new DateTime(2014, 3, 9), new DateTime(2014, 3, 16) }, weeks.Select(w => w.Start));
            // 2 + 3 = 5 for the first week. The week of 9 March has no hits and is filled with 0.
            Assert.Equal(new[] { 5, 0, 4 }, weeks.Select(w => w.Value));
            Assert.Equal("wk 10 2014", weeks[0].Label);
        }

        [Fact]
        public void MonthsWithoutHitsAreFilledWithZero()
        {
            var raw = new[] { new CalculatedStatistic { Start = new DateTime(2014, 5, 20), Value = 7 } };

            var months = FillGaps(raw, SummaryZoomLevel.Monthly, new DateTime(2014, 3, 15), new DateTime(2014, 5, 31));

            Assert.Equal(new[] { 0, 0, 7 }, months.Select(m => m.Value));
            // Months run from the 1st of the start date's month: March and April get 0, and May
            // gets 7.
            Assert.Equal(new DateTime(2014, 3, 1), months[0].Start);
        }
    
        [Fact]
        public void AChartUrlGivesAPieSliceItsShareAndABarItsPartOfTheLargest()
        {
            var items = new[] { new ChartItem { Label = "a", Value = 1 }, new ChartItem { Label = "b", Value = 3 } };

            // A pie slice is its share of the total: 1/4 = 25.00 and 3/4 = 75.00. A bar is its
            // share of the largest value: 1/3 = 33.33.
            Assert.Contains("&chd=t:25.00,75.00&chl=a|b", GoogleChart.ToChart(ChartType.Pie, items));
            Assert.Contains("&chd=t:33.33", GoogleChart.ToChart(ChartType.Bar, items));
        }
    }
}
