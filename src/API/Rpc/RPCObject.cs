using System.Collections.Generic;

namespace CALRIBEX.TELRARA.API.RPC
{
    /// <summary>
    /// Headers starts as an empty dictionary so callers can add entries without a null check.
    /// </summary>
    public class RPCObject
    {
        public RPCObject()
        {
            Headers = new Dictionary<string, string>();
        }
        public string ID { get; set; }
        public Dictionary<string, string> Headers { get; set; }
    }
}
