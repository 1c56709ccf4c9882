using System.Globalization;
using System.Linq;
using System.Web;
using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.API.Request;
using CALRIBEX.TELRARA.API.Response;
using CALRIBEX.TELRARA.Cache;
using CALRIBEX.TELRARA.Module.Endpoint;

namespace CALRIBEX.TELRARA.Boot
{
    /// <summary>
    /// The IAPIContext of one HTTP request.
    /// </summary>
    public class HttpAPIContext : IAPIContext
    {
        private readonly HttpAPIRequest _request;
        private readonly HttpAPIResponse _response;

        public HttpAPIContext(HttpContextBase httpContext, string requestPath, IEndpoint handler)
        {
            Handler = handler;
            // Request and response get this context before Language is set, so their constructors
            // must not read Language.
            _request = new HttpAPIRequest(this, httpContext.Request, requestPath);
            _response = new HttpAPIResponse(this, httpContext.Response);

            // The first language the client accepts that is a known culture; else the current one.
            Language = CultureInfo.CurrentCulture;
            foreach (string language in httpContext.Request.UserLanguages ?? new string[0])
            {
                try
                {
                    // An entry such as "nl-NL;q=0.8" is cut at ';' so only the tag reaches
                    // GetCultureInfo; entries are tried in header order, not by q-weight.
                    Language = CultureInfo.GetCultureInfo(language.Split(';').First().Trim());
                    break;
                }
                catch (CultureNotFoundException)
                {
                }
            }
        }

        /// <summary>
        /// Taken from the application context, not from the HttpContext passed to the constructor.
        /// </summary>
        public ICacheAccessor Cache
        {
            get { return Application.Current.Cache; }
        }

        public IAPIRequest Request
        {
            get { return _request; }
        }

        public IAPIResponse Response
        {
            get { return _response; }
        }

        public HttpAPIResponse HttpResponse
        {
            get { return _response; }
        }

        public CultureInfo Language { get; private set; }

        public IEndpoint Handler { get; private set; }
    }
}
