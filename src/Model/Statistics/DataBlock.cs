using System;
using System.Drawing;

namespace CALRIBEX.TELRARA.Model.Statistics
{
	public abstract class DataBlock
	{
		/// <summary>
		/// A null or empty legend text hides the series from the legend, as ShowInLegend is derived
		/// from it once here.
		/// </summary>
		public DataBlock(ChartType type, string legendText, Color? color)
		{
			this.Name = legendText;
			this.ShowInLegend = !String.IsNullOrEmpty(legendText);
			this.Color = color;
			this.Type = type;
		}

		public string Name { get; private set; }
		public bool ShowInLegend { get; private set; }
		public ChartType Type { get; private set; }
		public Color? Color { get; private set; }
	}


}
