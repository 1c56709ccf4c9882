using System;
using CALRIBEX.TELRARA.Diagnostics;

namespace CALRIBEX.TELRARA.API
{
    /// <summary>
    /// Ends a request with the given status; ErrorHandler always sends its message. It answers
    /// the client, so it is logged as information.
    /// </summary>
    public class APIException : TELRARAException
    {
        public APIException(IAPIContext context, StatusCode statusCode)
            : this(statusCode, statusCode.ToString())
        {
        }

        public APIException(IAPIContext context, StatusCode statusCode, string message, Exception innerException)
            : base(message, innerException)
        {
            StatusCode = statusCode;
        }

        public APIException(StatusCode statusCode, string message)
            : base(message)
        {
            StatusCode = statusCode;
        }

        public StatusCode StatusCode { get; private set; }

        public override LogType ExceptionLevel
        {
            get { return LogType.Information; }
        }
    }
}
