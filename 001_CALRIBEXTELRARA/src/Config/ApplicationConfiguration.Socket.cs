using System.Collections.Generic;
using System.Xml.Serialization;
using CALRIBEX.TELRARA.Module.Endpoint;

namespace CALRIBEX.TELRARA.Config
{
    public partial class ApplicationConfiguration
    {
        /// <summary>
        /// The socket server whose connections become JSON-RPC channels; null when the site serves
        /// none.
        /// </summary>
        [XmlElement("socket")]
        public SocketConfiguration Socket { get; set; }

        /// <summary>
        /// The WCF services the start adds as routes.
        /// </summary>
        [XmlArray("services"), XmlArrayItem("service")]
        public List<ServiceEndpointConfiguration> Services { get; set; } = new List<ServiceEndpointConfiguration>();
    }

    public class SocketConfiguration
    {
        /// <summary>
        /// The port on 127.0.0.1.
        /// </summary>
        [XmlAttribute("port")]
        public int Port { get; set; }
    }
}
