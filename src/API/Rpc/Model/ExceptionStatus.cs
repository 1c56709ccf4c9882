namespace CALRIBEX.TELRARA.API.Rpc.Model
{
    /// <summary>
    /// The error codes of a JSON-RPC 2.0 error response: the codes the specification reserves,
    /// and the platform's own in the server error range (-32000 to -32099).
    /// </summary>
    public enum ExceptionStatus
    {
        InvalidRequest = -32600,
        MethodNotFound = -32601,
        InvalidParameters = -32602,
        InternalError = -32603,
        NotAuthenticated = -32000,
        NotAuthorized = -32001,
        ObjectNotFound = -32002,
        ObjectInUse = -32003,
        StoreOutdated = -32004,
        NotConfigured = -32005
    }
}
