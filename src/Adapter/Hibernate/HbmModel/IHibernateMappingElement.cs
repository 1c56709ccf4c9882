using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Adapter.Hibernate.HbmModel
{
    /// <summary>
    /// A mapping element that holds members (property, many-to-one, component, collections...):
    /// class, joined-subclass, component and composite-element.
    /// </summary>
    public interface IHibernateMappingElement
    {
        List<object> Items { get; }
    }
}
