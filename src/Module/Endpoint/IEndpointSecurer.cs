/*
 * Applies an access policy to the API context of a request.
 */
using CALRIBEX.TELRARA.API;

namespace CALRIBEX.TELRARA.Module.Endpoint
{
    public interface IEndpointSecurer
    {
        void ApplyAccessPolicy(IAPIContext context);      
    }
}
