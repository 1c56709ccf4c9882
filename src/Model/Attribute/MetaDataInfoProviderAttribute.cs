using System;

namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Names the type that supplies metadata information.
    /// </summary>
    public class MetaDataInfoProviderAttribute:MappingAttribute
    {
        public MetaDataInfoProviderAttribute(Type type)
        {
            Type = type;
        }

        public Type Type
        {
            get;
            private set;
        }
    }
}
