using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.Statistics
{


	/// <summary>
	/// Provides the data for a simple <see cref="RequestStatisticsPageState.SimpleBar"/> and <see cref="RequestStatisticsPageState.SimplePie"/> chart
	/// </summary>
	public class SimpleChart
	{
		/// <summary>
		/// Gets the data containted in this chart
		/// </summary>
		public IEnumerable<YDataBlock<float>> Data
		{
			get { return _data; }
		}

		/// <summary>
		/// Filled only by the constructor, so a simple chart always holds exactly one block.
		/// </summary>
		private List<YDataBlock<float>> _data = new List<YDataBlock<float>>();

		/// <summary>
		/// A null block is stored as given and shows up as a null entry in Data.
		/// </summary>
		public SimpleChart(YDataBlock<float> dataSet)
		{
			_data.Add(dataSet);
		}


	}
}
