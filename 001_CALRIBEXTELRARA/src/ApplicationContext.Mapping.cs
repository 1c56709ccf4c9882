using CALRIBEX.TELRARA.Mapping;

namespace CALRIBEX.TELRARA
{
    public partial class ApplicationContext
    {
        private readonly ApplicationMappingConfiguration _mapping = new ApplicationMappingConfiguration();

        public ApplicationMappingConfiguration Mapping
        {
            get { return _mapping; }
        }
    }
}
