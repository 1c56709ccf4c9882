using System;
using CALRIBEX.TELRARA.Resources;

namespace CALRIBEX.TELRARA.Security
{
    public class NotAuthorizedException : SecurityException
    {
        public NotAuthorizedException(string messsage) : base(messsage)
        {
           
        }
        public NotAuthorizedException(string messsage,Exception innerException) : base(messsage, innerException)
        {
           
        }
    }
}
