namespace CALRIBEX.TELRARA.Cache
{
    /// <summary>
    /// Exposes the request-scoped cache accessor.
    /// </summary>
    public interface ICacheProvider
    {
        ICacheAccessor Request { get; }
    }
}
