using System;
using System.Xml.Serialization;

namespace CALRIBEX.TELRARA.Config
{
    public partial class ApplicationConfiguration
    {
        /// <summary>
        /// The Nominatim geocoding service; left out, the public service is used.
        /// </summary>
        [XmlElement("nominatim")]
        public NominatimConfiguration Nominatim { get; set; }
    }

    public class NominatimConfiguration
    {
        /// <summary>
        /// The service's base address, ending in "/" (e.g. "http://127.0.0.1:8085/").
        /// </summary>
        [XmlAttribute("url")]
        public string Url { get; set; }
    }
}
