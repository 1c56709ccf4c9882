using CALRIBEX.TELRARA.Model.Summary;
using System.Collections.Generic;
using System.Drawing;

namespace CALRIBEX.TELRARA.Model.Statistics
{
	/// <summary>
	/// Holds the series of one chart and the X axis settings. Each Add method creates a block of
	/// the given chart type, appends it to Data in call order and returns it so points can be
	/// chained onto it.
	/// </summary>
	public class ComplexChart<XType, YType>
	{
		#region Declaration

		private IRangeSelector _rangeSelector;
		public IRangeSelector GetRangeSelector()
		{
			return _rangeSelector;
		}

		private List<DataBlock> _data = new List<DataBlock>();
		private XAxisOptions _axisX = new XAxisOptions();

		/// <summary>
		/// The range selector must not be null, since its zoom level is read at once. A zoom level
		/// not listed in the switch leaves the axis at the defaults of XAxisOptions.
		/// </summary>
		public ComplexChart(IRangeSelector rangeSelector)
		{
            _rangeSelector = rangeSelector;
			switch (_rangeSelector.ZoomLevel)
			{
				case SummaryZoomLevel.Daily:
					{
						AxisX.Interval = 1;
						AxisX.IntervalType = XAxisIntervalType.Day;
						break;
					}
				// A weekly zoom is expressed as a seven day step rather than a week unit, so ticks
				// fall every 7 days from the axis start.
				case SummaryZoomLevel.Weekly:
					{
						AxisX.Interval = 7;
						AxisX.IntervalType = XAxisIntervalType.Day;
						break;
					}
				case SummaryZoomLevel.Monthly:
					{
						AxisX.Interval = 1;
						AxisX.IntervalType = XAxisIntervalType.Month;
						break;
					}
				case SummaryZoomLevel.Yearly:
					{
						AxisX.Interval = 1;
						AxisX.IntervalType = XAxisIntervalType.Year;
						break;
					}
			}
		}

		#endregion

		#region Line chart

		/// <summary>
		/// Passing no colour stores a null colour, so the series colour is left to whatever draws
		/// the chart.
		/// </summary>
		public XYDataBlock<XType, YType> AddLine(string name)
		{
			return AddDataSet(ChartType.Line, name, null);
		}

		public XYDataBlock<XType, YType> AddLine(string name, Color color)
		{
			return AddDataSet(ChartType.Line, name, color);
		}
		#endregion

		#region Spline chart

		public XYDataBlock<XType, YType> AddSmoothLine(string name)
		{
			return AddDataSet(ChartType.Spline, name, null);
		}

		public XYDataBlock<XType, YType> AddSmoothLine(string name, Color color)
		{
			return AddDataSet(ChartType.Spline, name, color);
		}

		#endregion

		#region Area chart

		public XYDataBlock<XType, YType> AddArea(string name)
		{
			return AddDataSet(ChartType.Area, name, null);
		}

		public XYDataBlock<XType, YType> AddArea(string name, Color color)
		{
			return AddDataSet(ChartType.Area, name, color);
		}
		#endregion

		#region Stacked Area chart

		public XYDataBlock<XType, YType> AddStackedArea(string name)
		{
			return AddDataSet(ChartType.StackedArea, name, null);
		}

		public XYDataBlock<XType, YType> AddStackedArea(string name, Color color)
		{
			return AddDataSet(ChartType.StackedArea, name, color);
		}
		#endregion

		#region Stacked Area 100 chart

		public XYDataBlock<XType, YType> AddStackedArea100(string name)
		{
			return AddDataSet(ChartType.StackedArea100, name, null);
		}

		public XYDataBlock<XType, YType> AddStackedArea100(string name, Color color)
		{
			return AddDataSet(ChartType.StackedArea100, name, color);
		}
		#endregion

		#region Stacked Bar chart

		public XYDataBlock<XType, YType> AddStackedBar(string name)
		{
			return AddDataSet(ChartType.StackedBar, name, null);
		}

		public XYDataBlock<XType, YType> AddStackedBar(string name, Color color)
		{
			return AddDataSet(ChartType.StackedBar, name, color);
		}

		#endregion

		#region Stacked Bar 100 chart

		public XYDataBlock<XType, YType> AddStackedBar100(string name)
		{
			return AddDataSet(ChartType.StackedBar100, name, null);
		}

		public XYDataBlock<XType, YType> AddStackedBar100(string name, Color color)
		{
			return AddDataSet(ChartType.StackedBar100, name, color);
		}

		#endregion

		#region Stacked Column chart

		public XYDataBlock<XType, YType> AddStackedColumn(string name)
		{
			return AddDataSet(ChartType.StackedColumn, name, null);
		}

		public XYDataBlock<XType, YType> AddStackedColumn(string name, Color color)
		{
			return AddDataSet(ChartType.StackedColumn, name, color);
		}
		#endregion

		#region Stacked Column 100 chart

		public XYDataBlock<XType, YType> AddStackedColumn100(string name)
		{
			return AddDataSet(ChartType.StackedColumn100, name, null);
		}

		public XYDataBlock<XType, YType> AddStackedColumn100(string name, Color color)
		{
			return AddDataSet(ChartType.StackedColumn100, name, color);
		}
		#endregion

		#region Bar chart

		public XYDataBlock<XType, YType> AddBar(string name)
		{
			return AddDataSet(ChartType.Bar, name, null);
		}

		public XYDataBlock<XType, YType> AddBar(string name, Color color)
		{
			return AddDataSet(ChartType.Bar, name, color);
		}
		#endregion

		#region Column chart

		public XYDataBlock<XType, YType> AddColumn(string name)
		{
			return AddDataSet(ChartType.Column, name, null);
		}

		public XYDataBlock<XType, YType> AddColumn(string name, Color color)
		{
			return AddDataSet(ChartType.Column, name, color);
		}

		#endregion

		#region Spline Area Smoothed chart

		public XYDataBlock<XType, YType> AddSmoothArea(string name)
		{
			return AddDataSet(ChartType.SplineArea, name, null);
		}

		public XYDataBlock<XType, YType> AddSmoothArea(string name, Color color)
		{
			return AddDataSet(ChartType.SplineArea, name, color);
		}
		#endregion

		#region Step Line Chart

		public XYDataBlock<XType, YType> AddStepLine(string name)
		{
			return AddDataSet(ChartType.StepLine, name, null);
		}

		public XYDataBlock<XType, YType> AddStepLine(string name, Color color)
		{
			return AddDataSet(ChartType.StepLine, name, color);
		}
		#endregion

		#region Step Area Chart

		public XYDataBlock<XType, YType> AddStepArea(string name)
		{
			return AddDataSet(ChartType.StepArea, name, null);
		}

		public XYDataBlock<XType, YType> AddStepArea(string name, Color color)
		{
			return AddDataSet(ChartType.StepArea, name, color);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Series are exposed in the order they were added, which is also the order they are
		/// stacked and listed in the legend when drawn.
		/// </summary>
		public IEnumerable<DataBlock> Data
		{
			get { return _data; }
		}

		public XAxisOptions AxisX
		{
			get { return _axisX; }
		}

		#endregion

		#region Candlestick chart

		/// <summary>
		/// Financial blocks take four values per point: open, high, low and close.
		/// </summary>
		public XYFinancialDataBlock<XType, YType> AddCandleStick(string name)
		{
			return AddFinancialDataSet(ChartType.Candlestick, name, null);
		}

		public XYFinancialDataBlock<XType, YType> AddCandleStick(string name, Color color)
		{
			return AddFinancialDataSet(ChartType.Candlestick, name, color);
		}
		#endregion

		#region OHLC chart

		/// <summary>
		/// Uses ChartType.Ohlc; the point order is open, high, low, close.
		/// </summary>
		public XYFinancialDataBlock<XType, YType> AddOHLC(string name)
		{
			return AddFinancialDataSet(ChartType.Ohlc, name, null);
		}

		public XYFinancialDataBlock<XType, YType> AddOHLC(string name, Color color)
		{
			return AddFinancialDataSet(ChartType.Ohlc, name, color);
		}
		#endregion

		#region Range Columnchart

		/// <summary>
		/// Range blocks take a low and a high value per point.
		/// </summary>
		public XYRangeDataBlock<XType, YType> AddRangeColumn(string name)
		{
			return AddRangedDataSet(ChartType.RangeColumn, name, null);
		}

		public XYRangeDataBlock<XType, YType> AddRangeColumn(string name, Color color)
		{
			return AddRangedDataSet(ChartType.RangeColumn, name, color);
		}
		#endregion

		#region Range Bar chart

		public XYRangeDataBlock<XType, YType> AddRangeBar(string name)
		{
			return AddRangedDataSet(ChartType.RangeBar, name, null);
		}

		public XYRangeDataBlock<XType, YType> AddRangeBar(string name, Color color)
		{
			return AddRangedDataSet(ChartType.RangeBar, name, color);
		}
		#endregion

		#region Range Area chart

		public XYRangeDataBlock<XType, YType> AddRangeArea(string name)
		{
			return AddRangedDataSet(ChartType.RangeArea, name, null);
		}

		public XYRangeDataBlock<XType, YType> AddRangeArea(string name, Color color)
		{
			return AddRangedDataSet(ChartType.RangeArea, name, color);
		}
		#endregion

		#region Smooth Range area chart

		public XYRangeDataBlock<XType, YType> AddSmoothRangeArea(string name)
		{
			return AddRangedDataSet(ChartType.RangeSplineArea, name, null);
		}

		public XYRangeDataBlock<XType, YType> AddSmoothRangeArea(string name, Color color)
		{
			return AddRangedDataSet(ChartType.RangeSplineArea, name, color);
		}
		#endregion

		#region Bubble Chart

		/// <summary>
		/// The bubble size is fixed to float for the Z value.
		/// </summary>
		public XYZDataBlock<XType, YType, float> AddBubble(string name)
		{
			return AddDataSet<float>(ChartType.Bubble, name, null);
		}

		public XYZDataBlock<XType, YType, float> AddBubble(string name, Color color)
		{
			return AddDataSet<float>(ChartType.Bubble, name, color);
		}
		#endregion

		#region Scatter Chart

		public XYDataBlock<XType, YType> AddScatter(string name)
		{
			return AddDataSet(ChartType.Scatter, name, null);
		}

		public XYDataBlock<XType, YType> AddScatter(string name, Color color)
		{
			return AddDataSet(ChartType.Scatter, name, color);
		}
		#endregion

		#region Ranged Chart's

		/// <summary>
		/// Every Add method funnels into one of these helpers, so a block is always registered with
		/// the chart before it is returned.
		/// </summary>
		protected XYRangeDataBlock<XType, YType> AddRangedDataSet(ChartType type, string name, Color? color)
		{
			var b = new XYRangeDataBlock<XType, YType>(this, type, name, color);
			_data.Add(b);
			return b;
		}

		#endregion

		#region Business Logic

		protected XYDataBlock<XType, YType> AddDataSet(ChartType type, string name, Color? color)
		{
			var b = new XYDataBlock<XType, YType>(this, type, name, color);
			_data.Add(b);
			return b;
		}

		/// <summary>
		/// Unlike the other helpers, the XYZ block is built without a reference back to this chart.
		/// </summary>
		protected XYZDataBlock<XType, YType, ZType> AddDataSet<ZType>(ChartType type, string name, Color? color)
		{
			var b = new XYZDataBlock<XType, YType, ZType>(type, name, color);
			_data.Add(b);
			return b;
		}

		protected XYFinancialDataBlock<XType, YType> AddFinancialDataSet(ChartType type, string name, Color? color)
		{
			var b = new XYFinancialDataBlock<XType, YType>(this, type, name, color);
			_data.Add(b);
			return b;
		}

		#endregion
	}
}
