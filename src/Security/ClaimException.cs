using System;

namespace CALRIBEX.TELRARA.Security
{
    /// <summary>
    /// Derives from ModelException, so handlers that catch ModelException also catch claim
    /// failures.
    /// </summary>
    public class ClaimException : CALRIBEX.TELRARA.Model.ModelException
    {

        public ClaimException()
            :
            base()
        {
        }

        public ClaimException(string message)
            :
            base(message)
        {
        }

        public ClaimException(string message, Exception innerException)
            :
            base(message, innerException)
        {
        }

    }

}
