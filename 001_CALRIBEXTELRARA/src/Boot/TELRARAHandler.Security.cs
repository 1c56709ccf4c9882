using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.Module.Endpoint;

namespace CALRIBEX.TELRARA.Boot
{
    public partial class TELRARAHandler
    {
        /// <summary>
        /// The permission context of the request: the endpoint's token resolved by the key
        /// issuers of the mapping, before the securer runs.
        /// </summary>
        static partial void SetSecurityContext(IAPIContext context, IEndpoint handler)
        {
            Application.SecurityContext = Security.PermissionContext.Create(Application.Current.Mapping.Security, handler.GetAuthenticationToken(context));
        }
    }
}
