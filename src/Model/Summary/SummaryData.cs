using System;
using CALRIBEX.TELRARA.Model.Statistics;
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.Summary
{
	/// <summary>
	/// Collects dashboard items in the order they are added; each Add method records the item at
	/// once and returns its data so the caller can fill it afterwards.
	/// </summary>
	public class SummaryData : IRangeSelector
	{
		public SummaryData()
		{
			Items = new List<SummaryDataItem>();
		}
		public SummaryZoomLevel ZoomLevel { get; set; }

		public CounterData AddCounters(SummaryItemPriority priority, string title)
		{
			CounterData data = new CounterData();
			// The type string ("Counter", "Log" or "Chart") tells the item kind apart, since Data
			// is only an object.
			SummaryDataItem item = new SummaryDataItem(priority, "Counter", title, data);
			Items.Add(item);
			return data;
		}

		public WarningData AddWarnings(SummaryItemPriority priority, string title)
		{
			WarningData data = new WarningData();
			SummaryDataItem item = new SummaryDataItem(priority, "Log", title, data);
			Items.Add(item);
			return data;
		}

		public YDataBlock<float> AddPieChart(SummaryItemPriority priority, string title)
		{
			YDataBlock<float> data = new YDataBlock<float>(ChartType.Pie, title);
			SimpleChart chart = new SimpleChart(data);
			SummaryDataItem item = new SummaryDataItem(priority, "Chart", title, chart);
			Items.Add(item);
			// The caller gets the inner data block, not the SimpleChart that wraps it.
			return data;
		}

		public YDataBlock<float> AddDoughnutChart(SummaryItemPriority priority, string title)
		{
			YDataBlock<float> data = new YDataBlock<float>(ChartType.Doughnut, title);
			SimpleChart chart = new SimpleChart(data);
			SummaryDataItem item = new SummaryDataItem(priority, "Chart", title, chart);
			Items.Add(item);
			return data;
		}

		public ComplexChart<XType, YType> AddComplexChart<XType, YType>(SummaryItemPriority priority, string title)
		{
			// The complex chart is handed this SummaryData.
			ComplexChart<XType, YType> data = new ComplexChart<XType, YType>(this);
			SummaryDataItem item = new SummaryDataItem(priority, "Chart", title, data);
			Items.Add(item);
			return data;
		}

		public ComplexChart<DateTime, float> AddDateChart(SummaryItemPriority priority, string title)
		{
			return AddComplexChart<DateTime, float>(priority, title);
		}

		public List<SummaryDataItem> Items { get; set; }

		public DateTime StartDate
		{
			get;
			set;
		}

		public DateTime EndDate
		{
			get;
			set;
		}

		public DateTime? MinDate { get; set; }
		public DateTime? MaxDate { get; set; }

		/// <summary>
		/// Only the SetIsDateRange methods set this flag, and none of them clears it again.
		/// </summary>
		public bool HasDateRanges { get; private set; }

		public void SetIsDateRange()
		{
			HasDateRanges = true;
		}

		/// <summary>
		/// Sets only MinDate; MaxDate stays as it was.
		/// </summary>
		public void SetIsDateRange(DateTime startDate)
		{
			HasDateRanges = true;
			MinDate = startDate;
		}

		public void SetIsDateRange(DateTime startDate, DateTime endDate)
		{
			HasDateRanges = true;
			MinDate = startDate;
			MaxDate = endDate;
		}
	}

	public class SummaryDataItem
	{
		public SummaryDataItem(SummaryItemPriority priority, string type, string title, object data)
		{
			this.Priority = priority;
			this.Type = type;
			this.Title = title;
			this.Data = data;
		}

		public SummaryItemPriority Priority { get; set; }
		public string Title { get; private set; }
		public string Type { get; private set; }

		public object Data { get; private set; }
	}
}
