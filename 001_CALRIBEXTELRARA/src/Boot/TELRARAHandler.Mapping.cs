namespace CALRIBEX.TELRARA.Boot
{
    public partial class TELRARAHandler
    {
        /// <summary>
        /// Registers the application's modules in Application.Current.Mapping (the mapping store).
        /// </summary>
        static partial void BuildMapping()
        {
        }
    }
}
