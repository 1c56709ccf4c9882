using CALRIBEX.TELRARA.Model.Statistics;

namespace CALRIBEX.TELRARA.Model.Summary
{
	/// <summary>
	/// Path is optional and stays null when a warning is added without one.
	/// </summary>
	public class WarningItemData
	{
		public string Path { get; set; }
		public string Message { get; set; }
	}
}
