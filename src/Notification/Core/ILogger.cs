/*
 * Logger with four levels; each method takes a format string and a params array of arguments.
 */
namespace CALRIBEX.TELRARA.Notification.Core
{
	public interface ILogger
	{
		void Debug(string format, params object[] objs);
		void Info(string format, params object[] objs);
		void Warning(string format, params object[] objs);
		void Error(string format, params object[] objs);
	}
}
