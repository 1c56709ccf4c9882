using System;
using CALRIBEX.TELRARA.Diagnostics;

namespace CALRIBEX.TELRARA
{
    /// <summary>
    /// Base of the framework's own exceptions. ExceptionHandler logs them at ExceptionLevel
    /// instead of as critical.
    /// </summary>
    public class TELRARAException : Exception
    {
        public TELRARAException()
            : base()
        {
        }

        public TELRARAException(string message)
            : base(message)
        {
        }

        public TELRARAException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The level the exception is logged at; Error unless a subclass says otherwise.
        /// </summary>
        public virtual LogType ExceptionLevel
        {
            get { return LogType.Error; }
        }
    }
}
