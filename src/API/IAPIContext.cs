/*
 * Gathers the per-call state an API handler works with: cache accessor, request, response, culture
 * and the endpoint handling the call.
 */
using System.Globalization;
using CALRIBEX.TELRARA.API.Request;
using CALRIBEX.TELRARA.API.Response;
using CALRIBEX.TELRARA.Cache;
using CALRIBEX.TELRARA.Module.Endpoint;

namespace CALRIBEX.TELRARA.API {
    public interface IAPIContext {
        ICacheAccessor Cache { get; }

        IAPIRequest Request { get; }

        IAPIResponse Response { get; }

        CultureInfo Language { get; }

        IEndpoint Handler { get; }
    }
}
