namespace CALRIBEX.TELRARA
{
    /// <summary>
    /// Work that the start runs once, after the configuration is loaded (e.g. building the storage
    /// adapter's session factory). Implementations are listed in the application configuration.
    /// </summary>
    public interface IApplicationInitializer
    {
        void Initialize();
    }
}
