using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.API.Request;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Module.Endpoint;

namespace CALRIBEX.TELRARA.Boot
{
    public partial class TELRARAHandler
    {
        /// <summary>
        /// The permission context of the request: the endpoint's token resolved by the key
        /// issuers of the mapping, before the securer runs.
        /// </summary>
        private static void SetSecurityContext(IAPIContext context, IEndpoint handler)
        {
            Application.SecurityContext = Security.PermissionContext.Create(Application.Current.Mapping.Security, handler.GetAuthenticationToken(context));
        }

        /// <summary>
        /// After the securer: the content an entity API (Api, EntityStoreFormatEndpoint) request
        /// addresses, authorized for the method's level (NotAuthorizedException otherwise);
        /// EntityAPIHandler reads it.
        /// </summary>
        private static void SetRequestPointer(IAPIContext context, IEndpoint handler)
        {
            if ((handler is Api || handler is EntityStoreFormatEndpoint) && !string.IsNullOrEmpty(context.Request.RequestPath))
                ((Security.PermissionContext)Application.SecurityContext).Pointer = ModelStore.GetPointer(context.Request.RequestPath, context.Request.Method.GetAuthorizationLevel());
        }
    }
}
