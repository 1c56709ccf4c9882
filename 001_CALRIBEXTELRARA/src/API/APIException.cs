using System;

namespace CALRIBEX.TELRARA.API
{
    /// <summary>
    /// Ends a request with the given status; ErrorHandler always sends its message.
    /// </summary>
    public class APIException : Exception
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
    }
}
