using System;
using NHibernate;
using NHibernate.Type;

namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Carries the NHibernate cascade mode to apply to the mapped association.
    /// </summary>
    public class CascadeSettingsAttribute:MappingAttribute
    {
        public Cascade Mode { get; private set; }

        public CascadeSettingsAttribute(Cascade mode)
        {
            Mode = mode;
        }
    }
}
