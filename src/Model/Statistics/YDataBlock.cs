using System.Collections.Generic;
using System.Drawing;

namespace CALRIBEX.TELRARA.Model.Statistics
{
	public class YDataPoint<YType>
	{
		public YDataPoint(YType y)
		{
			Y = y;
		}

		/// <summary>
		/// A null colour leaves the slice or bar to the chart's default colour.
		/// </summary>
		public YDataPoint(string label, YType y, Color? color)
		{
			this.Color = color;
			this.Label = label;
			Y = y;
		}

		public Color? Color { get; private set; }
		public string Label { get; set; }
		public YType Y { get; set; }
	}

	public class YDataBlock<YType> : DataBlock
	{

		public YDataBlock(ChartType type, string legendText, Color? color = null)
			: base(type, legendText, color)
		{
			// The list exists from construction, so AddPoint never meets a null list; callers may
			// also edit it directly.
			DataPoints = new List<YDataPoint<YType>>();
		}

		public YDataBlock<YType> AddPoint(string label, YType value)
		{
			DataPoints.Add(new YDataPoint<YType>(label, value, null));
			return this;
		}

		public YDataBlock<YType> AddPoint(string label, YType value, Color color)
		{
			DataPoints.Add(new YDataPoint<YType>(label, value, color));
			return this;
		}

		public List<YDataPoint<YType>> DataPoints { get;private set; }

	}
}
