using System;

namespace CALRIBEX.TELRARA.Diagnostics
{
    /// <summary>
    /// Hands log entries on to the configured adapter. The source is the logging object, or the
    /// type itself when a Type is given. Nothing is logged while no adapter is set.
    /// </summary>
    public static class Logging
    {
        /// <summary>
        /// The adapter that receives the entries; set when the application starts.
        /// </summary>
        public static ILoggingAdapter Adapter { get; set; }

        public static void Trace(LogType logType, Type source, Exception ex)
        {
            Adapter?.TraceException(source, logType, ex);
        }

        public static void TraceDebug(this object source, string format, params object[] args)
        {
            Message(source, LogType.Debug, format, args);
        }

        public static void TraceInformation(this object source, string format, params object[] args)
        {
            Message(source, LogType.Information, format, args);
        }

        public static void TraceWarning(this object source, string message)
        {
            // No arguments: the message is logged as it is, without formatting.
            Message(source, LogType.Warn, message, null);
        }

        public static void TraceError(this object source, string format, params object[] args)
        {
            Message(source, LogType.Error, format, args);
        }

        public static void TraceError(this object source, Exception ex)
        {
            Trace(LogType.Error, GetSourceType(source), ex);
        }

        public static void TraceCritical(this object source, Exception ex)
        {
            Trace(LogType.Critical, GetSourceType(source), ex);
        }

        private static void Message(object source, LogType logType, string format, object[] args)
        {
            Adapter?.TraceMessage(GetSourceType(source), logType, format, args);
        }

        private static Type GetSourceType(object source)
        {
            return source as Type ?? source.GetType();
        }
    }
}
