namespace CALRIBEX.TELRARA.Cache
{
    /// <summary>
    /// Base of the cache accessors; each decides where the values live (HttpRequestCacheAccessor:
    /// the request's HttpContext.Items).
    /// </summary>
    public abstract class CacheProvider : ICacheAccessor
    {
        public abstract void SetValue<T>(T value);
        public abstract T GetValue<T>();
        public abstract bool IsSet<T>();
    }
}
