using System.Xml.Serialization;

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
