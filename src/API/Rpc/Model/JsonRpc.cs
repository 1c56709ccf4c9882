using System.Collections.Generic;

namespace CALRIBEX.TELRARA.API.Rpc.Model
{
    public class JsonRpc
    {
        /// <summary>
        /// Version string carried in the Jsonrpc member of requests and responses.
        /// </summary>
        public const string VERSION = "2.0";
    }

    public class RpcRequest
    {
        public string Jsonrpc { get; set; }
        public string Method { get; set; }
        public List<object> Params { get; set; }
        public string ID { get; set; }
    }

    public abstract class RpcResponse
    {
        public string Jsonrpc { get; set; }
        public string ID { get; set; }
    }

    public class ErrorResponse : RpcResponse
    {
        /// <summary>
        /// Error starts as an empty ErrorDetails, so Code and Message can be set without a null
        /// check.
        /// </summary>
        public ErrorResponse()
        {
            Error = new ErrorDetails();
        }

        public ErrorDetails Error { get; set; }
    }

    public class SuccessResponse : RpcResponse
    {
        public object Result { get; set; }
    }

    public class SuccessResponse<T> : RpcResponse
    {
        public T Result { get; set; }
    }

    public class ErrorDetails
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Holds both Error and Result, so one type can read either outcome; the absent one stays null
    /// or default(T).
    /// </summary>
    public class RpcResponse<T> : RpcResponse
    {
        public ErrorDetails Error { get; set; }
        public T Result { get; set; }
    }

    /// <summary>
    /// Status travels with the message so callers can tell failures apart.
    /// </summary>
    public class RpcException : System.Exception
    {
        private ExceptionStatus _status;

        public ExceptionStatus Status => _status;

        public RpcException(string message, ExceptionStatus status) : base(message)
        {
            _status = status;
        }
        public RpcException(string message, System.Exception innerException, ExceptionStatus status) : base(message, innerException)
        {
            _status = status;
        }
    }
}
