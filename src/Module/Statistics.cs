#region

using CALRIBEX.TELRARA.Model.Statistics;
using CALRIBEX.TELRARA.Model;

#endregion

namespace CALRIBEX.TELRARA.Module
{
	/// <summary>
	/// Registers the statistic group, statistic and counter types, with no processes or validation.
	/// </summary>
	public class Statistics : Model.Module
	{
		protected override void Initialize()
		{
			RegisterType<StatisticGroup>();
			RegisterType<Statistic>();
			RegisterType<StatisticCounter>();
		}
	}
}
