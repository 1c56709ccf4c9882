namespace CALRIBEX.TELRARA.Mapping
{
    /// <summary>
    /// The mapping of one application: its modules, security mapping and socket APIs (Application.Current.Mapping).
    /// </summary>
    public class ApplicationMappingConfiguration
    {
    }
}
