using System;

namespace CALRIBEX.TELRARA.Security
{
    /// <summary>
    /// Base of the security exceptions: account states, not authenticated and not authorized.
    /// </summary>
    public class SecurityException : TELRARAException
    {
        public SecurityException()
            : base()
        {
        }

        public SecurityException(string message)
            : base(message)
        {
        }

        public SecurityException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
