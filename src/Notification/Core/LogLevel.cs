/*
 * Log level; note that Warning is 1 and Error is 2, both numerically below Info (3) and Debug (4).
 */
namespace CALRIBEX.TELRARA.Notification.Core
{
	public enum LogLevel
	{
		None = 0,
		Warning = 1,
		Error = 2,
		Info=3,
		Debug=4
	}
}
