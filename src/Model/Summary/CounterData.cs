using System.Collections.Generic;
using System.Drawing;
using CALRIBEX.TELRARA.Model.Statistics;

namespace CALRIBEX.TELRARA.Model.Summary
{
	/// <summary>
	/// Fluent builder: every AddCounter returns this so that calls can be chained. The decimal
	/// overloads convert to float, so very precise values lose digits.
	/// </summary>
	public class CounterData
	{
		/// <summary>
		/// Passing 0 as the maximum routes this call to the decimal overload that takes a colour.
		/// </summary>
		public CounterData AddCounter(string title, decimal value, Color color)
		{
			return AddCounter(title, value, 0, color);
		}

		public CounterData AddCounter(string title, decimal value)
		{
			return AddCounter(title, value, 0);
		}

		public CounterData AddCounter(string title, decimal value, decimal maxValue)
		{
			CounterItemData item = new CounterItemData();
			item.Title = title;
			item.Value = (float)value;
			item.MaxValue = (float)maxValue;
			_items.Add(item);
			return this;
		}

		public CounterData AddCounter(string title, decimal value, decimal maxValue, Color color)
		{
			CounterItemData item = new CounterItemData();
			item.Color = color;
			item.Title = title;
			item.Value = (float)value;
			item.MaxValue = (float)maxValue;
			_items.Add(item);
			return this;
		}

		/// <summary>
		/// A maximum of 0 is stored where no maximum was given.
		/// </summary>
		public CounterData AddCounter(string title, int value, Color color)
		{
			return AddCounter(title, value, 0, color);
		}

		public CounterData AddCounter(string title, int value)
		{
			return AddCounter(title, value, 0);
		}

		public CounterData AddCounter(string title, int value, int maxValue)
		{
			CounterItemData item = new CounterItemData();
			item.Title = title;
			item.Value = value;
			item.MaxValue = maxValue;
			_items.Add(item);
			return this;
		}

		public CounterData AddCounter(string title, int value, int maxValue, Color color)
		{
			CounterItemData item = new CounterItemData();
			item.Color = color;
			item.Title = title;
			item.Value = value;
			item.MaxValue = maxValue;
			_items.Add(item);
			return this;
		}

		public CounterData AddCounter(string title, float value, Color color)
		{
			return AddCounter(title, value, 0, color);
		}

		public CounterData AddCounter(string title, float value)
		{
			return AddCounter(title, value, 0);
		}

		public CounterData AddCounter(string title, float value, float maxValue)
		{
			CounterItemData item = new CounterItemData();
			item.Title = title;
			item.Value = value;
			item.MaxValue = maxValue;
			_items.Add(item);
			return this;
		}

		public CounterData AddCounter(string title, float value, float maxValue, Color color)
		{
			CounterItemData item = new CounterItemData();
			item.Color = color;
			item.Title = title;
			item.Value = value;
			item.MaxValue = maxValue;
			_items.Add(item);
			return this;
		}

		private List<CounterItemData> _items = new List<CounterItemData>();
		/// <summary>
		/// Exposes the live list, in the order the counters were added.
		/// </summary>
		public IEnumerable<CounterItemData> Items
		{
			get
			{

				return _items;
			}
		}
	}
}
