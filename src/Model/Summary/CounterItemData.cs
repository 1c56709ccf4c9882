using System.Drawing;
using CALRIBEX.TELRARA.Model.Statistics;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Summary
{
	public class CounterItemData
	{
		public string Title { get; set; }

		public float Value { get; set; }

		public float MaxValue { get; set; }

		/// <summary>
		/// Null means no colour was chosen for this counter.
		/// </summary>
		public Color? Color { get; set; }
	}
}
