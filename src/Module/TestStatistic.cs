using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Statistics.Charting;
using CALRIBEX.TELRARA.Model.Statistics;

namespace CALRIBEX.TELRARA.Module
{
	/// <summary>
	/// Builds one chart item per calendar day from startDate up to, but not including, endDate.
	/// </summary>
	public class TestStatistic : EntityStatistic
	{
		public TestStatistic(string name, Type entityType) : base(name, entityType)
		{

		}
		public override IEnumerable<ChartItem> GetData(IEntity entity, DateTime startDate, DateTime endDate)
		{
			Dictionary<DateTime, StatisticData> dict = new Dictionary<DateTime,StatisticData>();
			var query = from item in EntityStore.Query<StatisticDataItem>()
						where item.Entity == entity && item.Date >= startDate && item.Date < endDate
						orderby item.Date
						select item;
			// Pre-fills every day with a zero amount so days without stored items still appear in
			// the chart.
			for (DateTime d = startDate.Date; d < endDate; d = d.AddDays(1.0))
			{
				StatisticData data = new StatisticData();				
				data.Date = d;
				dict.Add(d, data);
			}
			foreach (StatisticDataItem dataItem in query)
			{
				// Looks up by the calendar day of the stored DateTime, so an item whose Date
				// carries a time of day lands on its day's entry.
				StatisticData data = dict[dataItem.Date.Date];
				// Assigns rather than adds, so with several items on the same day the last one in
				// date order wins.
				data.Amount = dataItem.Amount;
			}
			// The label is only the day of the month, so a range longer than a month repeats
			// labels.
			return dict.Values.Select((StatisticData i) =>
			{
				return new ChartItem { Label = i.Date.Day.ToString(), Value = i.Amount };
			});
		}

	}
}
