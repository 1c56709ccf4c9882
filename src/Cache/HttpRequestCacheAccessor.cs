using System;
using System.Collections;
using System.Web;

namespace CALRIBEX.TELRARA.Cache {
    /// <summary>
    /// Stores values in HttpContext.Items, keyed by their type. There is one value per type, and it
    /// lasts only for the current request. Outside a request (a socket channel's thread) the values
    /// live with the thread, as the entity store's unit of work does.
    /// </summary>
    public class HttpRequestCacheAccessor : CacheProvider  {

        [ThreadStatic]
        static Hashtable _thread;

        private static IDictionary Items {
            get {
                if (HttpContext.Current != null) return HttpContext.Current.Items;
                return _thread ?? (_thread = new Hashtable());
            }
        }

        public override void SetValue<T>(T value) {
            Type key = typeof(T);
            
            // add current cache to the http request
            Items[key] = value;
        }

        public override T GetValue<T>() {
            Type key = typeof(T);
            return (T)Items[key];
        }

        public override bool IsSet<T>() {
            Type key = typeof(T);
            object o = Items[key];
            // A stored null counts as not set.
            if (o == null) return false;
            return o is T;
        }
    }
}
