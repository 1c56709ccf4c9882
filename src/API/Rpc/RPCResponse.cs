namespace CALRIBEX.TELRARA.API.RPC
{
    /// <summary>
    /// Successful RPC reply; failures use RPCErrorResponse with an RPCError instead.
    /// </summary>
    public class RPCResponse : RPCObject
    {
        public object Result { get; set; }
        public int StatusCode { get; set; }
        public string StatusDescription { get; set; }
    }
    

    public class RPCError
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }

    public class RPCErrorResponse : RPCObject
    {
        public RPCError Error { get; set; }
    }
}
