using System;

namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marker attribute with no settings.
    /// </summary>
    public class CustomAddMethodAttribute:MappingAttribute
    {
        public CustomAddMethodAttribute()
        {

        }
    }
}
