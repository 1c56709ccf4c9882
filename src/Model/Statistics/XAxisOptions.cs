namespace CALRIBEX.TELRARA.Model.Statistics
{
	/// <summary>
	/// Interval counts steps of IntervalType along the X axis.
	/// </summary>
	public class XAxisOptions
	{
		public int Interval { get; set; }

		public XAxisIntervalType IntervalType { get; set; }
	}
}
