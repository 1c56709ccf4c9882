/*
 * Access policies for endpoints, each exposed as one shared static instance. ApplyAccessPolicy
 * allows a request by returning and rejects it by throwing, except the redirect variant, which
 * sends the browser elsewhere instead. The anonymous policy allows all requests. The UI policy
 * needs a permitted login. The API policy needs a token, a login and authorization, checked in
 * that order.
 */
using System.Web;
using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.Resources;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Module.Endpoint
{
	public abstract class EndpointSecurer: IEndpointSecurer
	{
	    /// <summary>
	    /// The instances hold no fields, so one object of each can serve every request.
	    /// </summary>
	    public static readonly IEndpointSecurer Anonymous = new AnonymousEndpointSecurer();
		public static readonly IEndpointSecurer APISecured = new APIEndpointSecurer();
        public static readonly IEndpointSecurer Secured = new UIEndpointSecurer();
		public static readonly IEndpointSecurer SecuredWithRedirectToLogin = new RedirectEndpointSecurer();

		public abstract void ApplyAccessPolicy(IAPIContext context);
	}

    /// <summary>
    /// A secured UI endpoint. Checks whether a user is logged in.
    /// </summary>
    public class UIEndpointSecurer : EndpointSecurer
    {
        public override void ApplyAccessPolicy(IAPIContext context)
        {
            if (!Application.SecurityContext.IsAllowedLogin())
            {
                throw new NotAuthenticatedException();
            }
        }
    }

    /// <summary>
    /// A secured API endpoint. Requires an authentication token, a logged in user and authorization.
    /// </summary>
    public class APIEndpointSecurer : EndpointSecurer
	{
		public override void ApplyAccessPolicy(IAPIContext context)
		{
            // The token comes from the handler, for UI handlers the Authorization cookie. A
            // missing token yields NotAuthenticatedException, while a present token with a refused
            // login or authorization yields NotAuthorizedException.
            if (context.Handler.GetAuthenticationToken(context) == null)
            {
                throw new NotAuthenticatedException();
            }

			if (!Application.SecurityContext.IsAllowedLogin())
			{
				throw new NotAuthorizedException(ExceptionMessage.NotAuthorizedException);
			}

			if (!Application.SecurityContext.IsAuthorized())
			{
				throw new NotAuthorizedException(ExceptionMessage.NotAuthorizedException);
			}
		}
	}

	/// <inheritdoc cref="IEndpointSecurer" />
	public class RedirectEndpointSecurer : EndpointSecurer
	{
		public override void ApplyAccessPolicy(IAPIContext context)
		{
			// An unconfigured application sends every request to the install page. The return
			// skips the login check that follows.
			if (!Application.IsConfigured)
			{
				string url = Application.GetUrl("administration/install");
				// Passing false avoids ending the response with a thread abort; CompleteRequest
				// then skips the remaining pipeline events.
				HttpContext.Current.Response.Redirect(url,false);
				HttpContext.Current.ApplicationInstance.CompleteRequest();
				return;
			}

			if (!Application.SecurityContext.IsAllowedLogin())
			{
				// The sign-in URL is built from the raw request path.
				HttpContext.Current.Response.Redirect(Application.GetSigninUrl(context.Request.RawRequestPath),false);
				HttpContext.Current.ApplicationInstance.CompleteRequest();
			}
		}
	}

    public class AnonymousEndpointSecurer : EndpointSecurer
    {
        /// <summary>
        /// An empty body lets every request through.
        /// </summary>
        public override void ApplyAccessPolicy(IAPIContext context)
        {
        }
    }
}
