using System.Collections.Generic;
using System.Drawing;

namespace CALRIBEX.TELRARA.Model.Statistics
{
	/// <summary>
	/// Provides a datablock for range charts such as <see cref="RequestStatisticsPageState.RangeBar"/>
	/// </summary>
	/// <typeparam name="XType">Indicates the value for the X-Axis</typeparam>
	/// <typeparam name="YType">Indicates the value for the Y-Axis</typeparam>
	public class XYRangeDataBlock<XType, YType> : DataBlock
	{
		/// <summary>
		/// Gets the chart
		/// </summary>
		public ComplexChart<XType, YType> Chart { get; private set; }

		private List<XYDataPoint<XType, List<YType>>> _datapoints = new List<XYDataPoint<XType, List<YType>>>();

		#region Constructor

		public XYRangeDataBlock(ComplexChart<XType, YType> owner, ChartType type, string legendText, Color? color)
			: base(type, legendText, color)
		{
			this.Chart = owner;
		}
		#endregion

		public XYRangeDataBlock<XType, YType> AddPoint(XType key, YType low, YType high)
		{
			return AddPoint(null, key, low, high);
		}

		/// <summary>
		/// The two Y values are stored as a list in the order low, high, and that order is what the
		/// range point carries.
		/// </summary>
		public XYRangeDataBlock<XType, YType> AddPoint(string label, XType key, YType low, YType high)
		{
			var ys = new List<YType>();
			ys.Add(low);
			ys.Add(high);
			_datapoints.Add(new XYDataPoint<XType, List<YType>>(label, key, ys));
			return this;
		}

		/// <summary>
		/// Gets the underlying data stored in this block.
		/// </summary>
		public IEnumerable<XYDataPoint<XType, List<YType>>> DataPoints
		{
			get { return _datapoints; }
		}
	}
}
