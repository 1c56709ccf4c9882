using System;

namespace CALRIBEX.TELRARA.API.Rpc.Model
{
    /// <summary>
    /// Carries a JSON-RPC error status together with the message.
    /// </summary>
    public class RpcApiException : Exception
    {
        public ExceptionStatus Status { get; private set; }

        public RpcApiException(ExceptionStatus status, string message) : base(message)
        {
            Status = status;
        }
    }
}
