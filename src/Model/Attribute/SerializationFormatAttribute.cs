using System;

namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Declared on the assembly, once per format name and its provider type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class SerializationFormatAttribute : MappingAttribute
    {
        public SerializationFormatAttribute(string name, Type serializationFormatProvider)
        {
            Name = name;
            SerializationFormatProvider = serializationFormatProvider;
        }

        public Type SerializationFormatProvider { get; private set; }
        public string Name { get; private set; }
    }
}
