using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.Statistics;

namespace CALRIBEX.TELRARA.Model.Summary
{
	public class WarningData
	{
		/// <summary>
		/// Chainable like CounterData; warnings keep the order they were added in.
		/// </summary>
		public WarningData AddWarning(string message)
		{
			WarningItemData warning = new WarningItemData();
			warning.Message = message;
			_items.Add(warning);
			return this;
		}

		public WarningData AddWarning(string message, string path)
		{
			WarningItemData warning = new WarningItemData();
			warning.Message = message;
			warning.Path = path;
			_items.Add(warning);
			return this;
		}

		private List<WarningItemData> _items = new List<WarningItemData>();
		public IEnumerable<WarningItemData> Items
		{
			get
			{

				return _items;
			}
		}
	}
}
