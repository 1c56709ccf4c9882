using CALRIBEX.TELRARA.Module.Endpoint;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.API
{
    /// <summary>
    /// Base of the newer API endpoints (EntityRestApi): the whole request is handled in Execute.
    /// </summary>
    public abstract class Api : IEndpoint
    {
        public abstract void Execute(IAPIContext context);

        public void ProcessRequest(IAPIContext context)
        {
            Execute(context);
        }

        /// <summary>
        /// The raw Authorization header; null when it is missing or empty.
        /// </summary>
        public RawToken GetAuthenticationToken(IAPIContext context)
        {
            string authHeaderValue = context.Request.GetHeader("Authorization");
            return string.IsNullOrEmpty(authHeaderValue) ? null : new RawToken(authHeaderValue);
        }

        public IErrorHander GetErrorHandler(IAPIContext context)
        {
            return ErrorHandler.Default;
        }
    }
}
