namespace CALRIBEX.TELRARA.Cache
{
    /// <summary>
    /// A typed store with one value per type.
    /// </summary>
    public interface ICacheAccessor
    {
        void SetValue<T>(T value);
        T GetValue<T>();
        bool IsSet<T>();
    }
}
