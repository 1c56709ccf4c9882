using System;
using System.Xml.Serialization;
using CALRIBEX.TELRARA.Config.Attribute;

namespace CALRIBEX.TELRARA.Config
{
    /// <summary>
    /// The configuration section is located under this root name, while XML deserialization expects
    /// an entitystore element.
    /// </summary>
    [ConfigurationRootAttribute("entitystoreadapter")]
    [XmlRoot("entitystore")]
    public class StorageAdapterConfiguration
    {
        /// <summary>
        /// Missing elements leave the matching property null.
        /// </summary>
        [XmlElement("connectionString")]
        public string ConnectionString { get; set; }

        [XmlElement("database")]
        public string Database { get; set; }

        [XmlElement("version")]
        public string Version { get; set; }
    }
}
