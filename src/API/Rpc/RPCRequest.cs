namespace CALRIBEX.TELRARA.API.RPC
{
    public class RPCRequestMetaInfo : RPCObject
    {
        public string Method { get; set; }
    }

    public class RPCRequest : RPCRequestMetaInfo
    {
        public object Params { get; set; }
    }

    /// <summary>
    /// Typed view over Params; the getter casts and throws InvalidCastException when the stored
    /// object is not a T.
    /// </summary>
    public class RPCRequest<T> : RPCRequest
    {
        public new T Params
        {
            get
            {
                return (T)base.Params;
            }
            set
            {
                base.Params = value;
            }
        }
    }

}
