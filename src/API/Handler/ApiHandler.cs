using System;
using CALRIBEX.TELRARA.API.Meta;
using CALRIBEX.TELRARA.API.Request;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Module.Endpoint;
using CALRIBEX.TELRARA.Resources;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.API.Handler
{

    /// <summary>
    /// Base for REST handlers: subclasses do the work, and a status is filled in afterwards only if
    /// they left it unset.
    /// </summary>
    public abstract class APIHandler : IHTTPEndpoint
    {
        public void ProcessRequest(IAPIContext context)
        {
            ProcessRequestInternal(context);

            // A status set by ProcessRequestInternal is kept; GetStatus is only the fallback.
            if (context.Response.Status == null)
                context.Response.Status = GetStatus(context);
        }

        protected abstract void ProcessRequestInternal(IAPIContext context);

        protected virtual APIStatus GetStatus(IAPIContext context)
        {
            return new APIStatus(StatusCode.OK);
        }

        public abstract APIMethod GetSupportedMethods(IAPIContext context);
        
        /// <summary>
        /// Passes the raw Authorization header on unchanged; a missing or empty header yields null.
        /// </summary>
        public RawToken GetAuthenticationToken(IAPIContext context)
        {

            string authHeaderValue = context.Request.GetHeader("Authorization");
            if (!string.IsNullOrEmpty(authHeaderValue))
                return new RawToken(authHeaderValue);

            return null;
        }

        public virtual IContentPointer GetRequestPointer(IAPIContext context)
        {
            return null;
        }

        /// <summary>
        /// Defaults to the same methods as GetSupportedMethods unless overridden.
        /// </summary>
        public virtual APIMethod GetMaxSupportedMethods(IAPIContext context)
        {
            return GetSupportedMethods(context);
        }

        public IErrorHander GetErrorHandler(IAPIContext context)
        {
            return new ErrorHandler();
        }

        public virtual DateTime? GetContentLastModified(IAPIContext context)
        {
            return null;
        }

        public virtual void ProcessMetaRequest(IAPIContext context)
        {
            
        }
    }
}
