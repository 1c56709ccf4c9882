using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CALRIBEX.TELRARA.Config
{
    /// <summary>
    /// A name bound to a type, read from the attributes "name" and "type" (assembly-qualified).
    /// </summary>
    public class NameTypeConfiguration : IXmlSerializable
    {
        public string Name { get; set; }
        public Type Type { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            Name = reader.GetAttribute("name");
            string type = reader.GetAttribute("type");
            // throwOnError is true, so an unknown type name fails the whole read; a missing or
            // empty attribute leaves Type null.
            if (!String.IsNullOrEmpty(type)) Type = Type.GetType(type, true);
            // Skip moves past the element and any children, leaving the reader on the next node as
            // IXmlSerializable requires.
            reader.Skip();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("name", Name);
            if (Type != null) writer.WriteAttributeString("type", Type.AssemblyQualifiedName);
        }
    }
}
