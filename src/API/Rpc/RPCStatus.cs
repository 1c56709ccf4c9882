namespace CALRIBEX.TELRARA.API.RPC
{
    /// <summary>
    /// Error codes carried in RPC error responses; values are fixed negative numbers and must not
    /// be renumbered.
    /// </summary>
    public enum RPCStatus
    {
        
        // Invalid Json was recieved.
        PARSE_ERROR = -32700,
        // The json is not a valid request object.
        INVALID_REQUEST = -32600,
        // The method does not exist / is not available.
        METHOD_NOT_FOUND = -32601,
        // Invalid method parameter(s).
        INVALID_PARAMETERS = -32602,
        // Internal json rpc error.
        INTERNAL_ERROR = -32603

    }
}
