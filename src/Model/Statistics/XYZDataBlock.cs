using System.Collections.Generic;
using System.Drawing;

namespace CALRIBEX.TELRARA.Model.Statistics
{
	/// <summary>
	/// Provides a datablock for X/Y/Z Charts such as <see cref="RequestStatisticsPageState.Bubble"/>
	/// </summary>
	/// <typeparam name="XType">Indicates the value for the X-Axis</typeparam>
	/// <typeparam name="YType">Indicates the value for the Y-Axis</typeparam>
	/// <typeparam name="ZType">Indicates the value for the Z-Axis</typeparam>
	public class XYZDataBlock<XType, YType, ZType> : DataBlock
	{
		#region Declaration

		private List<XYZDataPoint<XType, YType, ZType>> _dataPoints = new List<XYZDataPoint<XType, YType, ZType>>();

		#endregion

		#region Constructor

		public XYZDataBlock(ChartType type, string legendText, Color? color)
			: base(type, legendText, color)
		{
		}

		#endregion

		#region AddPoint : X/Y/Z

		/// <summary>
		/// Points keep insertion order; nothing sorts them or checks for a repeated key.
		/// </summary>
		public XYZDataBlock<XType, YType, ZType> AddPoint(XType key, YType value, ZType z)
		{
			_dataPoints.Add(new XYZDataPoint<XType, YType, ZType>(key, value, z));
			return this;
		}

		#endregion

		/// <summary>
		/// The label is stored with the point alongside X, Y and Z.
		/// </summary>
		public XYZDataBlock<XType, YType, ZType> AddPoint(string label, XType key, YType value, ZType z)
		{
			_dataPoints.Add(new XYZDataPoint<XType, YType, ZType>(label, key, value,z));
			return this;
		}


		/// <summary>
		/// Gets the underlying data stored in this block.
		/// </summary>
		public IEnumerable<XYZDataPoint<XType, YType, ZType>> DataPoints
		{
			get { return _dataPoints; }
		}
	}

	/// <summary>
	/// One bubble point, where Z is the size value.
	/// </summary>
	public class XYZDataPoint<XType, YType, ZType>
	{
		public XYZDataPoint(XType x, YType y, ZType z)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}

		public XYZDataPoint(string label, XType x, YType y, ZType z)
		{
			this.Label = label;
			this.X = x;
			this.Y = y;
			this.Z = z;
		}

		public string Label { get; set; }

		public XType X { get; set; }

        public YType Y { get; set; }

		public ZType Z { get; set; }
	}

	/// <summary>
	/// One X/Y point with an optional label; range and financial blocks reuse it with a list of Y
	/// values.
	/// </summary>
	public class XYDataPoint<XType, YType>
	{
		public XYDataPoint(XType x, YType y)
		{
			this.X = x;
			this.Y = y;
		}

		public XYDataPoint(string label, XType x, YType y)
		{
			this.Label = label;
			this.X = x;
			this.Y = y;
		}

		public string Label { get; set; }

		public XType X { get; set; }

		public YType Y { get; set; }
	}
}
