using System;

namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marker attribute with no settings.
    /// </summary>
    public class NonSerializableAttribute:MappingAttribute
    {
        public NonSerializableAttribute()
        {

        }
    }
}
