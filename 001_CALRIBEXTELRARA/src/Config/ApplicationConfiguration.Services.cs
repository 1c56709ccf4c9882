using System.Collections.Generic;
using System.Xml.Serialization;
using CALRIBEX.TELRARA.Module.Endpoint;

namespace CALRIBEX.TELRARA.Config
{
    public partial class ApplicationConfiguration
    {
        /// <summary>
        /// The WCF services the start adds as routes.
        /// </summary>
        [XmlArray("services"), XmlArrayItem("service")]
        public List<ServiceEndpointConfiguration> Services { get; set; } = new List<ServiceEndpointConfiguration>();
    }
}
