using System;
using System.Reflection;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Mapping;

namespace CALRIBEX.TELRARA.Config
{
    /**
     * Contains the configuration information about how to manipulate a mapping store.
     */
    public class MappingStoreAdapterConfiguration : IXmlSerializable
    {
        /// <summary>
        /// Type that CreateValueRetriever instantiates. It must implement IDynamicValue and have a
        /// public parameterless constructor.
        /// </summary>
        public Type ValueRetrieverType { get; set; }

        /// <summary>
        /// Type that CreateMetaInfoManipulator instantiates. It must implement IMetaInfoManipulator
        /// and have a public parameterless constructor.
        /// </summary>
        public Type MetaInfoManipulator { get; set; }


        /// <summary>
        /// Each call creates a new instance. It throws ConfigurationErrorException if no type was
        /// configured.
        /// </summary>
        public IMetaInfoManipulator CreateMetaInfoManipulator() {
            if (MetaInfoManipulator == null) throw new ConfigurationErrorException("metaInfoManipulator is not set.");
            return (IMetaInfoManipulator)Activator.CreateInstance(MetaInfoManipulator);
        }

        public IDynamicValue CreateValueRetriever()
        {
            if (ValueRetrieverType == null) throw new ConfigurationErrorException("valueRetriever is not set.");
            return (IDynamicValue)Activator.CreateInstance(ValueRetrieverType);
        }
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Empty attribute values leave the type unchanged. A type name that cannot be resolved
        /// throws.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {

            if (reader.MoveToAttribute("valueRetriever"))
            {
                if (!String.IsNullOrEmpty(reader.Value))
                {
                    ValueRetrieverType = Type.GetType(reader.Value, true);
                }
            }
            if (reader.MoveToAttribute("metaInfoManipulator"))
            {
                if (!String.IsNullOrEmpty(reader.Value))
                {
                    MetaInfoManipulator = Type.GetType(reader.Value, true);
                }
            }
            reader.MoveToElement();
            reader.Skip();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString("valueRetriever", ValueRetrieverType.GetFullName());
            writer.WriteAttributeString("metaInfoManipulator", MetaInfoManipulator.GetFullName());

        }
    }
}
