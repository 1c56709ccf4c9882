using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace CALRIBEX.TELRARA.Model.Statistics.Charting
{
    public static class GoogleChart
    {
		public static string ToPieChart(IEnumerable<ChartItem> items)
		{
            // An empty sequence yields an empty string instead of a URL.
            if (items.Count() == 0)
            {
                return String.Empty;
            }
			// If the values sum to zero, every slice is drawn at zero.
			decimal sum = items.Sum((ChartItem i) => { return i.Value; });
			string data = null;
			string label = null;
			foreach (ChartItem item in items)
			{
				// Each slice is a percentage of the total, e.g. values 1 and 3 give 25 and 75.
				decimal val = sum != 0 ? item.Value / sum * 100 : 0;
				if (data == null)
				{
					// Invariant culture keeps "." as the decimal separator so a culture using ","
					// cannot break the comma-separated data list.
					data = val.ToString(CultureInfo.InvariantCulture);
					// Labels are joined with "|" unescaped, so a label containing "|" or "&"
					// shifts or cuts the parameters.
					label = item.Label;
				}
				else
				{
					data = String.Format("{0},{1}", data, val.ToString(CultureInfo.InvariantCulture));
					label = String.Format("{0}|{1}", label, item.Label);
				}
			}
			return String.Format(@"https://chart.googleapis.com/chart?chco=607495&cht=p&chf=bg,s,00000000&chs=250x165&chd=t:{0}&chl={1}", data, label);
		}

        public static string ToBarChart(IEnumerable<ChartItem> items)
        {
            if (items.Count() == 0)
            {
                return String.Empty;
            }
            string data = null;
            string label = null;
            // Values are scaled against the largest one so the tallest bar is 100, e.g. max 40 and
            // value 10 give 25.
            decimal max = items.Max((ChartItem i) => { return i.Value; });
            foreach (ChartItem item in items)
            {
                decimal value = 0;
                // A maximum of zero or below would divide by zero or flip signs, so every bar is
                // drawn at zero instead.
                if (max > 0)
                {
                    value = item.Value / max * 100;
                }

                if (data == null)
                {
                    data = value.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    data = String.Format("{0},{1}", data, value.ToString(CultureInfo.InvariantCulture));
                }
                if (label == null)
                {
                    label = item.Label;
                }
                else
                {
                    label = String.Format("{0}|{1}", label, item.Label);
                }
            }
            // The y-axis label shows the rounded maximum, which the scaled value 100 stands for.
            return
                String.Format(
                    @"https://chart.googleapis.com/chart?chco=607495&cht=bvs&chbh=a&chf=bg,s,00000000&chs=230x165&chd=t:{0}&chxt=x,y&chxp=0,0&chxl=0:|{2}|1:||{1}",
                    data, Math.Round(max), label);
        }

        public static string ToLineChart(IEnumerable<ChartItem> items)
        {
            if (items.Count() == 0)
            {
                return String.Empty;
            }
            // Same scaling as the bar chart; here the y-axis label shows the maximum unrounded.
            decimal max = items.Max((ChartItem i) => { return i.Value; });
            string data = null;
            string label = null;
            foreach (ChartItem item in items)
            {
                decimal value = 0;
                if (max > 0)
                {
                    value = item.Value / max * 100;
                }
                
				if (data == null)
				{
					data = value.ToString(CultureInfo.InvariantCulture);
				}
				else
				{
                    data = String.Format("{0},{1}", data, value.ToString(CultureInfo.InvariantCulture));
				}
				if (label == null)
				{
					label = item.Label;
				}
				else
				{
                    label = String.Format("{0}|{1}", label, item.Label);
				}
			}
			return String.Format(@"https://chart.googleapis.com/chart?cht=lc&chf=bg,s,00000000&chs=250x165&chd=t:{0}&chxt=x,y&chxl=0:|{2}|1:||{1}", data, max, label); 
        }

        public static string ToChart(ChartType type, IEnumerable<ChartItem> items)
        {
            switch (type)
            {
                case ChartType.Pie:
                    return ToPieChart(items);
                case ChartType.Bar:
                    return ToBarChart(items);
                case ChartType.Line:
                    return ToLineChart(items);
            }
            // Reached for any ChartType value not listed above.
            throw new ArgumentOutOfRangeException("type");
        }
    }
}
