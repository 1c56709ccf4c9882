using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.Reflection;

namespace CALRIBEX.TELRARA.Config
{
    /// <summary>
    /// One named "item" entry of configuration with an optional content type and a CLR type.
    /// </summary>
    public class SupportedSerializedConfiguration : IXmlSerializable
    {
        public SupportedSerializedConfiguration() { }

        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
         [XmlAttribute(AttributeName = "name")]
        public string ContentType { get; set; }

        public Type Type { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {

            // Missing attributes leave the property unchanged. Empty contenttype and type values
            // are ignored, so an empty type reads back as null.
            if (reader.MoveToAttribute("name"))
            {
                this.Name = reader.Value;
            }
            if (reader.MoveToAttribute("contenttype"))
            {
                if (!String.IsNullOrEmpty(reader.Value))
                    this.ContentType = reader.Value;
            }
            if (reader.MoveToAttribute("type"))
            {
                if (!String.IsNullOrEmpty(reader.Value))
                    Type = Type.GetType(reader.Value, true);
            }
            // Moves the reader past the element so the serializer can go on with the next sibling.
            reader.Read();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString("name", this.Name);
            writer.WriteAttributeString("contenttype", this.ContentType);
            if (Type != null)
            {

                // Writes the assembly-qualified form so Type.GetType in ReadXml can resolve it
                // from any assembly.
                String typeString = String.Format("{0}, {1}", Type.FullName, Type.Assembly.GetFullName());

                writer.WriteAttributeString("type", typeString);
            }
            else
            {
                // A null Type is written as an empty attribute, which ReadXml turns back into
                // null.
                writer.WriteAttributeString("type", String.Empty);

            }
        }


        /// <summary>
        /// Shared serializer with the root element name "item", created once per AppDomain.
        /// </summary>
        static XmlSerializer _itemSerializer = new XmlSerializer(typeof(SupportedSerializedConfiguration),
                                                  new XmlRootAttribute("item"));

        internal void Serialize(XmlWriter writer)
        {
            _itemSerializer.Serialize(writer, this);
        }

        internal static SupportedSerializedConfiguration DeSerialize(XmlReader reader)
        {
            return (SupportedSerializedConfiguration)_itemSerializer.Deserialize(reader);
        }


        public override string ToString()
        {
            if (Type != null)
            {
                return String.Format("{0}, {1}", Name, Type.FullName);
            }
            return Name;
        }
    }
}
