using System;

namespace CALRIBEX.TELRARA.API.Rpc.Model
{
    public class RpcApiException : Exception
    {
        public ErrorStatus Status { get; private set; }

        public RpcApiException(ErrorStatus status, string message) : base(message)
        {
            Status = status;
        }
    }
}
