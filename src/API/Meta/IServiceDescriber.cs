namespace CALRIBEX.TELRARA.API.Meta
{
    /// <summary>
    /// Adds its operations to the descriptor it is given.
    /// </summary>
    public interface IServiceDescriber
    {
        void Describe(IServiceDescriptor descriptor);
    }
}
