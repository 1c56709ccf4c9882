#region Using Directives

using System;

#endregion

namespace CALRIBEX.TELRARA
{
    public class ApplicationNotInitializedException : Exception
    {
        public ApplicationNotInitializedException()
            : base()
        {
        }
    }
}
