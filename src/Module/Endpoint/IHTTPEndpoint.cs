/*
 * HTTP endpoint: IEndpoint plus meta requests, supported and maximum supported APIMethod values, a
 * request content pointer and an optional last-modified time.
 */
using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.API.Request;
using System;

namespace CALRIBEX.TELRARA.Module.Endpoint
{
    public interface IHTTPEndpoint : IEndpoint
    {
        void ProcessMetaRequest(IAPIContext context);

        APIMethod GetSupportedMethods(IAPIContext context);
        APIMethod GetMaxSupportedMethods(IAPIContext context);                

        IContentPointer GetRequestPointer(IAPIContext context);

        DateTime? GetContentLastModified(IAPIContext context);
    }
}
