using System.Collections.Generic;
using System.Drawing;

namespace CALRIBEX.TELRARA.Model.Statistics
{
	/// <summary>
	/// Provides a datablock for Financial charts such as <see cref="RequestStatisticsPageState.Candlestick"/>
	/// </summary>
	/// <typeparam name="XType">Indicates the value for the X-Axis</typeparam>
	/// <typeparam name="YType">Indicates the value for the Y-Axis</typeparam>
	public class XYFinancialDataBlock<XType, YType> : DataBlock
	{
		public ComplexChart<XType, YType> Chart { get; private set; }
		private List<XYDataPoint<XType, List<YType>>> _datapoints = new List<XYDataPoint<XType, List<YType>>>();

		#region Constructor

		public XYFinancialDataBlock(ComplexChart<XType, YType> owner, ChartType type, string legendText, Color? color)
			: base(type, legendText, color)
		{
			this.Chart = owner;
		}
		#endregion

		public XYFinancialDataBlock<XType, YType> AddPoint(XType key, YType open, YType high, YType low, YType close)
		{
			return AddPoint(null, key, open, high, low, close);
		}

		/// <summary>
		/// The four Y values are stored in the order open, high, low, close; reordering the list
		/// changes how the point is read.
		/// </summary>
		public XYFinancialDataBlock<XType, YType> AddPoint(string label, XType key, YType open, YType high, YType low, YType close)
		{
			var ys = new List<YType>();
			ys.Add(open);
			ys.Add(high);
			ys.Add(low);
			ys.Add(close);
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
