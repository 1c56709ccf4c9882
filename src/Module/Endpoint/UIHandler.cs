/*
 * Base class for browser-facing endpoints. It reads the authentication token from a cookie and
 * accepts GET and POST. It supplies a default error handler, no content pointer and no
 * last-modified date, and leaves ProcessRequest to subclasses. AspxPathHandler is one such
 * subclass: it compiles an .aspx file from its virtual path and has that page process the current
 * request. The other members are virtual, so subclasses can replace the error handler,
 * last-modified date or meta request handling.
 */
#region

using System;
using System.Reflection;
using System.Web;
using System.Web.UI;
using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.API.Request;
using CALRIBEX.TELRARA.Security;

#endregion

namespace CALRIBEX.TELRARA.Module.Endpoint
{
	public abstract class UIHandler : IHTTPEndpoint
	{
        public abstract void ProcessRequest(IAPIContext context);

		#region IUIHandler Members

        /// <summary>
        /// The cookie is read from HttpContext.Current rather than from the context argument. With
        /// no "Authorization" cookie the result is null, which APIEndpointSecurer turns into
        /// NotAuthenticatedException.
        /// </summary>
        public RawToken GetAuthenticationToken(IAPIContext context)
        {
            HttpCookie cookie = System.Web.HttpContext.Current.Request.Cookies["Authorization"];
            
            if(cookie != null)
            {
                return new RawToken(cookie.Value);
            }

            return null;
        }

	    public IContentPointer GetRequestPointer(IAPIContext context)
	    {
	        return null;
	    }

		/// <summary>
		/// Both flags are combined, and GetMaxSupportedMethods returns the same value.
		/// </summary>
		public APIMethod GetSupportedMethods(IAPIContext context)
		{
			return APIMethod.Post | APIMethod.Get;
		}

        public APIMethod GetMaxSupportedMethods(IAPIContext context)
        {
            return GetSupportedMethods(context);
        }

        public virtual IErrorHander GetErrorHandler(IAPIContext context)
        {
            return ErrorHandler.Default;
        }

        public virtual DateTime? GetContentLastModified(IAPIContext context)
        {
            return null;
        }

		public virtual void ProcessMetaRequest(IAPIContext context)
		{
		}

	    #endregion
	}

	public class AspxPathHandler : UIHandler
	{
		private String _aspxPath;

		public AspxPathHandler(String aspxPath)
		{
			_aspxPath = aspxPath;
		}

        /// <summary>
        /// Page requests report errors through HttpErrorHandler instead of the default
        /// ErrorHandler.
        /// </summary>
        public override IErrorHander GetErrorHandler(IAPIContext context)
        {
            return HttpErrorHandler.Default;
        }

		public override void ProcessRequest(IAPIContext context)
		{
			// BuildManager compiles the page from the virtual path given at construction and
			// creates an instance of it.
			Type pageType = System.Web.Compilation.BuildManager.GetCompiledType(this._aspxPath);
			Page page =
				System.Web.Compilation.BuildManager.CreateInstanceFromVirtualPath(this._aspxPath, pageType) as
				Page;

			// Tell the Page to process the request using our newly
			// constructed Page and the current HttpContext:
			page.AppRelativeVirtualPath= HttpContext.Current.Request.AppRelativeCurrentExecutionFilePath;
			// The virtual path is set to the requested path before processing, so the page reports
			// the path the client asked for rather than _aspxPath.
			page.ProcessRequest(HttpContext.Current);
		}
	}	
}
