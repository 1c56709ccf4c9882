using System.Web;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Cache
{
    /*
     * A less performant but in ASP environments very stable implementation of ICacheProvider. It is comparable to the
     * RequestCacheProvider but uses the HttpContext instead of the thread context.
     */ 
    public class ASPNETCacheProvider : ICacheProvider
    {
        /// <summary>
        /// Holds the per-request accessor. All values live in HttpContext.Items, so they disappear
        /// when the request ends.
        /// </summary>
        private HttpRequestCacheAccessor _request = new HttpRequestCacheAccessor();

        public ICacheAccessor Request
        {
            get { return _request; }
        }
    }
}
