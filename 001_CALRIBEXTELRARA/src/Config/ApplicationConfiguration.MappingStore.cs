using System.Xml.Serialization;

namespace CALRIBEX.TELRARA.Config
{
    public partial class ApplicationConfiguration
    {
        [XmlElement("mappingStore")]
        public MappingStoreConfiguration MappingStore { get; set; }
    }

    public class MappingStoreConfiguration
    {
        [XmlElement("adapter")]
        public MappingStoreAdapterConfiguration Adapter { get; set; }
    }
}
