using System;
using CALRIBEX.TELRARA.Resources;

namespace CALRIBEX.TELRARA.Security
{
    /// <summary>
    /// Subclass of SecurityException; both constructors only pass their arguments to the base.
    /// </summary>
    public class NotAuthorizedException : SecurityException
    {
        public NotAuthorizedException(string message) : base(message)
        {
           
        }
        public NotAuthorizedException(string message,Exception innerException) : base(message, innerException)
        {
           
        }
    }
}
