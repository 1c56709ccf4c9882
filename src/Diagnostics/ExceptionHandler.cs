using System;
using CALRIBEX.TELRARA;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Diagnostics
{
	public class ExceptionHandler
	{
		/// <summary>
		/// Logs an exception with a level that depends on its type. Authentication failures are
		/// informational, TELRARAException brings its own level, and anything else is critical.
		/// </summary>
		public static void Handle (Type source, Exception ex)
		{
			// Checked before TELRARAException, so an authentication failure is logged as information
			// even if it derives from TELRARAException.
			if (ex is NotAuthenticatedException) {
				Logging.Trace (LogType.Information, source, ex);
			} else if (ex is TELRARAException) {
				Logging.Trace ((ex as TELRARAException).ExceptionLevel, source, ex);
			} else {
				Logging.Trace (LogType.Critical, source, ex);
			}
		}
	}
}
