using CALRIBEX.TELRARA.Model.Summary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace CALRIBEX.TELRARA.Model.Statistics
{

	/// <summary>
	/// Strongly typed Extension methods for IEnumerable's
	/// </summary>
	public static class DataBlockExtensions
	{
		/// <summary>
		/// Converts a <see cref="IEnumerable{T}" /> to a <see cref="XYDataBlock{DateTime,float}"/>
		/// </summary>
		/// <typeparam name="T">Type of the item to convert</typeparam>
		/// <param name="sender">Instance to extend</param>
		/// <param name="query">Query</param>
		/// <param name="key">Function defining the key value (DateTime)</param>
		/// <param name="value">Function defining the value (Float)</param>
		/// <returns></returns>
		public static XYDataBlock<DateTime, float> AddPoints<T>(this XYDataBlock<DateTime, float> sender, IEnumerable<T> query, Func<T, DateTime> key, Func<T, float> value)
		{
			// Values are summed per calendar day: k.Date drops the time, so 10:00 and 15:30 on the
			// same day add into one point. Missing days are not filled here, unlike the decimal
			// overload.
			var items = new Dictionary<DateTime, float>();
			foreach (var i in query)
			{
				var k = key.Invoke(i);
				var v = value.Invoke(i);
				if (items.ContainsKey(k.Date))
				{
					float item = items[k.Date];
					items[k.Date] = item + v;
				}
				else
				{
					items.Add(k.Date, v);
				}
			}

			sender.AddPoints(items);
			return sender;
		}

		/// <summary>
		/// Converts a <see cref="IEnumerable{T}" /> to a <see cref="XYDataBlock{DateTime,decimal}"/>
		/// </summary>
		/// <typeparam name="T">Type of the item to convert</typeparam>
		/// <param name="sender">Instance to extend</param>
		/// <param name="query">Query</param>
		/// <param name="key">Function defining the key value (DateTime)</param>
		/// <param name="value">Function defining the value (Decimal)</param>
		/// <returns></returns>
		public static XYDataBlock<DateTime, decimal> AddPoints<T>(this XYDataBlock<DateTime, decimal> sender, IEnumerable<T> query, Func<T, DateTime> key, Func<T, decimal> value)
		{
			var items = new Dictionary<DateTime, decimal>();
			foreach (var i in query)
			{
				var k = key.Invoke(i);
				var v = value.Invoke(i);
				if (items.ContainsKey(k.Date))
				{
					decimal item = items[k.Date];
					items[k.Date] = item + v;
				}
				else
				{
					items.Add(k.Date, v);
				}
			}

			// Days between the first and last date that have no values get a zero point, so the
			// line does not jump across gaps. For entries on the 1st and the 4th, zero points are
			// added for the 2nd and the 3rd. An empty query adds no points.
			if (items.Count > 0)
			{
				var min = items.Keys.Min();
				var max = items.Keys.Max();

				var day = min;

				// Stops once day reaches max, and max already has a value, so no day past the last
				// date is added.
				while (day < max)
				{
					day = day.AddDays(1);
					if (items.ContainsKey(day.Date) == false)
						items.Add(day.Date, decimal.Zero);
				}
			}

			sender.AddPoints(items);
			return sender;
		}
	}


	/// <summary>
	/// Provides a datablock for X/Y Charts such as <see cref="RequestStatisticsPageState.Line"/>
	/// </summary>
	/// <typeparam name="XType">Indicates the value for the X-Axis</typeparam>
	/// <typeparam name="YType">Indicates the value for the Y-Axis</typeparam>
	public class XYDataBlock<XType, YType> : DataBlock
	{
		private ComplexChart<XType, YType> _chart;
		public IRangeSelector GetRangeSelector()
		{
			return _chart.GetRangeSelector();
		}

		private List<XYDataPoint<XType, YType>> _dataPoints = new List<XYDataPoint<XType, YType>>();


		#region Constructor

		public XYDataBlock(ComplexChart<XType, YType> owner, ChartType type, string legendText, Color? color)
			: base(type, legendText, color)
		{
			this._chart = owner;
		}

		#endregion

		#region AddPoints

		/// <summary>
		/// Points are added in ascending key order whatever order the dictionary returns, so time
		/// series are drawn left to right.
		/// </summary>
		public XYDataBlock<XType, YType> AddPoints(IDictionary<XType, YType> items)
		{
			foreach (KeyValuePair<XType, YType> p in items.OrderBy(i => i.Key))
			{
				AddPoint(p.Key, p.Value);
			}

			return this;
		}
		/// <summary>
		/// Only works when YType is decimal; any other type throws InvalidCastException on the
		/// unboxing casts.
		/// </summary>
		private YType AddValues(YType current, YType value)
		{
			object cur = current;
			object val = value;

			return (YType)(object)((decimal)cur + (decimal)val);
		}
		#endregion

		#region AddPoint : X/Y

		public XYDataBlock<XType, YType> AddPoint(XType key, YType value)
		{
			_dataPoints.Add(new XYDataPoint<XType, YType>(key, value));
			return this;
		}
		#endregion

		public XYDataBlock<XType, YType> AddPoint(string label, XType key, YType value)
		{
			_dataPoints.Add(new XYDataPoint<XType, YType>(label, key, value));
			return this;
		}

		/// <summary>
		/// Gets the underlying data stored in this block.
		/// </summary>
		public IEnumerable<XYDataPoint<XType, YType>> DataPoints
		{
			get { return _dataPoints; }
		}
	}
}
