using System;
using System.Xml.Serialization;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Config
{
    public partial class ApplicationConfiguration
    {
        [XmlElement("mediaStore")]
        public MediaStoreConfiguration MediaStore { get; set; }
    }

    public class MediaStoreConfiguration
    {
        /// <summary>
        /// The IMediaStore implementation.
        /// </summary>
        [XmlAttribute("type")]
        public string TypeName { get; set; }

        public IMediaStore CreateMediaStoreAdapter()
        {
            if (String.IsNullOrEmpty(TypeName)) throw new ConfigurationErrorException("mediaStore type is not set.");
            return (IMediaStore)Activator.CreateInstance(ApplicationConfiguration.GetType(TypeName));
        }
    }
}
