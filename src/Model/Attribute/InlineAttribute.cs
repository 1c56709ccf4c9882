using System;
using NHibernate.Type;
using NHibernate;

namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marker attribute with no settings.
    /// </summary>
    public class InlineAttribute : MappingAttribute
    {
        public InlineAttribute()
        {

        }
    }
}
