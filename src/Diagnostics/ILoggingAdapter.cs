using System;

namespace CALRIBEX.TELRARA.Diagnostics
{
    /// <summary>
    /// Abstracts the logging service used by the application.
    /// </summary>
    public interface ILoggingAdapter
    {
        void TraceException(Type sourceType, LogType logType, Exception ex);

        void TraceMessage(Type sourceType, LogType logType, string format, object[] args);
    }
}
