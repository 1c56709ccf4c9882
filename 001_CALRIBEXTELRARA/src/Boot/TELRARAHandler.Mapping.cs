using CALRIBEX.TELRARA.Mapping;

namespace CALRIBEX.TELRARA.Boot
{
    public partial class TELRARAHandler
    {
        static partial void BuildMapping()
        {
            ApplicationMappingConfiguration mapping = Application.Current.Mapping;
        }
    }
}
