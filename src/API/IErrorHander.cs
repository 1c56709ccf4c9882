using System;

namespace CALRIBEX.TELRARA.API
{
    /// <summary>
    /// Turns an exception raised while handling a request into a response.
    /// </summary>
    public interface IErrorHander
    {
        void ProcessError(IAPIContext context, Exception ex);
    }
}
