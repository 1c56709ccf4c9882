using log4net;

namespace CALRIBEX.TELRARA.Diagnostics
{
    /// <summary>
    /// Logging adapter class extends ILoggingAdapter that abstract the access
    /// to logging service used by the application.
    /// </summary>
    public class Log4NetAdapter : ILoggingAdapter
    {
        /// <summary>
        /// Gets logger of the givin type.
        /// </summary>
        /// <param name="t">The logging object type.</param>
        /// <returns>Logging Service instance.</returns>
        private static ILog GetLogger(System.Type t)
        {
            // log4net caches loggers by type name, so repeated calls for the same source type
            // return the same instance rather than creating new ones.
            return LogManager.GetLogger(t);
        }

        /// <summary>
        /// Trace the exception.
        /// </summary>
        /// <param name="sourceType">The logging object type.</param>
        /// <param name="logType">Logging type.</param>
        /// <param name="ex">To be logged exception object.</param>
        public void TraceException(System.Type sourceType, LogType logType, System.Exception ex)
        {
            var log = GetLogger(sourceType);
            // A null logger makes the trace a silent no-op instead of throwing from diagnostic
            // code.
            if (log == null) return;

            switch (logType)
            {
                case LogType.Error:
                    // The exception message doubles as the log text while the full exception
                    // object is passed along for stack trace rendering.
                    log.Error(ex.Message, ex);
                    break;

                case LogType.Fatal:
                    log.Fatal(ex.Message, ex);
                    break;
                // Any severity other than Fatal, including Info, Debug or Warn, is logged at Error
                // level so an exception is never dropped.
                default:
                    log.Error(ex.Message, ex);
                    break;
            }
        }

        /// <summary>
        /// Trace the message.
        /// </summary>
        /// <param name="sourceType">The logging object type.</param>
        /// <param name="logType">Logging type.</param>
        /// <param name="format">The string format.</param>
        /// <param name="args">The string format arguments.</param>
        public void TraceMessage(System.Type sourceType, LogType logType, string format, object[] args)
        {
           var log = GetLogger(sourceType);
           if (log == null) return;

            switch (logType)
            {
                case LogType.Info:
                    // Formatting is deferred to log4net, so the format string is only rendered
                    // when that level is enabled.
                    log.InfoFormat(format, args);
                    break;
                case LogType.Debug:
                    log.DebugFormat(format, args);
                    break;
                case LogType.Warn:
                    log.WarnFormat(format, args);
                    break;
                case LogType.Error:
                    log.ErrorFormat(format, args);
                    break;
                case LogType.Fatal:
                    log.FatalFormat(format, args);
                    break;
                // An unrecognised severity is discarded without logging anything.
                default:
                    return;
            }
        }
    }
}
