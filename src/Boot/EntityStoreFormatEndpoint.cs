using System;
using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.API.Handler;
using CALRIBEX.TELRARA.API.Request;
using CALRIBEX.TELRARA.Module.Endpoint;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Boot
{
    /// <summary>
    /// An entity store format (an EntityAPIHandler under its name) as an endpoint: the token is the
    /// Authorization header, the methods are the handler's for the client and the request pointer,
    /// the request's policy must allow the format, and a path to a type the handler does not serve
    /// is not found.
    /// </summary>
    public class EntityStoreFormatEndpoint : IHTTPEndpoint
    {
        private readonly EntityStoreFormat _format;
        private readonly IEntityStoreFormatHandler _handler;

        public EntityStoreFormatEndpoint(EntityStoreFormat format)
        {
            _format = format;
            _handler = format.Handler;
        }

        public void ProcessRequest(IAPIContext context)
        {
            var handler = Application.SecurityContext.GetEntityStoreFormat(_format.Name);
            if (handler == null)
                throw new NotAuthorizedException(Resources.ExceptionMessage.NotAuthorizedException);

            var pointer = GetRequestPointer(context) as ContentPointer;
            if (pointer != null && !handler.IsServed(pointer.ContentType))
                throw new APIException(context, StatusCode.PATH_NOT_FOUND);

            handler.ProcessRequest(context);
        }

        public RawToken GetAuthenticationToken(IAPIContext context)
        {
            string authHeaderValue = context.Request.GetHeader("Authorization");
            return string.IsNullOrEmpty(authHeaderValue) ? null : new RawToken(authHeaderValue);
        }

        public IErrorHander GetErrorHandler(IAPIContext context)
        {
            return ErrorHandler.Default;
        }

        public void ProcessMetaRequest(IAPIContext context)
        {
            _handler.ProcessMetaRequest(context);
        }

        public APIMethod GetSupportedMethods(IAPIContext context)
        {
            return _handler.GetSupportedMethods(Application.SecurityContext.Client, GetRequestPointer(context));
        }

        public APIMethod GetMaxSupportedMethods(IAPIContext context)
        {
            return _handler.GetMaxSupportedMethods();
        }

        public IContentPointer GetRequestPointer(IAPIContext context)
        {
            return Application.SecurityContext.Pointer;
        }

        public DateTime? GetContentLastModified(IAPIContext context)
        {
            return _handler.GetModifiedDate(context);
        }
    }
}
