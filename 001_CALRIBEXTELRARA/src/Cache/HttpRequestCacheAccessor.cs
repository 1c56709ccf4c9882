using System;
using System.Web;

namespace CALRIBEX.TELRARA.Cache {
    /// <summary>
    /// Stores values in HttpContext.Items, keyed by their type. There is one value per type, and it
    /// lasts only for the current request.
    /// </summary>
    public class HttpRequestCacheAccessor : CacheProvider  {

        public override void SetValue<T>(T value) {
            // Outside a request there is no store, so the value is not kept.
            if (HttpContext.Current == null) return;
            Type key = typeof(T);
            
            // add current cache to the http request
            HttpContext.Current.Items[key] = value;
        }

        public override T GetValue<T>() {
            // Outside a request there is no store, so the default for T is returned.
            if (HttpContext.Current == null) return default(T);
            Type key = typeof(T);
            return (T)HttpContext.Current.Items[key];
        }

        public override bool IsSet<T>() {
            if (HttpContext.Current == null) return false;
            Type key = typeof(T);
            object o = HttpContext.Current.Items[key];
            // A stored null counts as not set.
            if (o == null) return false;
            return o is T;
        }
    }
}
