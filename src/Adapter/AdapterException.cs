using System;

namespace CALRIBEX.TELRARA.Adapter
{
    /// <summary>
    /// A storage adapter could not do what was asked (unknown type, schema export failed...).
    /// </summary>
    public class AdapterException : TELRARAException
    {
        public AdapterException(string message)
            : base(message)
        {
        }

        public AdapterException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
