namespace CALRIBEX.TELRARA.API
{
    /// <summary>
    /// The status of a response; error handlers also write it as the body.
    /// </summary>
    public class APIStatus
    {
        public APIStatus(StatusCode statusCode)
            : this(statusCode, null, null)
        {
        }

        public APIStatus(StatusCode statusCode, string message)
            : this(statusCode, message, null)
        {
        }

        public APIStatus(StatusCode statusCode, string message, string stackTrace)
        {
            StatusCode = statusCode;
            Message = message;
            StackTrace = stackTrace;
        }

        public StatusCode StatusCode { get; private set; }
        public string Message { get; private set; }
        public string StackTrace { get; private set; }
    }
}
