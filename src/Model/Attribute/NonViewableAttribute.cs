using System;

namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marker attribute with no settings.
    /// </summary>
    public class NonViewableAttribute:MappingAttribute
    {
        public NonViewableAttribute()
        {

        }
    }
}
