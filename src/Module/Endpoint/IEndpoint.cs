/*
 * Endpoint contract: processes a request in an IAPIContext and, for that same context, returns the
 * authentication token and the error handler.
 */
using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Module.Endpoint
{
    public interface IEndpoint
    {
          void ProcessRequest(IAPIContext context);
          RawToken GetAuthenticationToken(IAPIContext context);
          IErrorHander GetErrorHandler(IAPIContext context);
    }
}
