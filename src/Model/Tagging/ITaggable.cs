/*
 * A navigable entity that carries a settable list of Tag items.
 */
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CRM;
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.Tagging
{
    public interface ITaggable : IEntity, INavigatable
    {
        /// <summary>
        /// Tags is marked as persisted state and carries an Artwork resource reference that is used
        /// for its icon.
        /// </summary>
        [PersistedState()]
        [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](9,5)")]
        IList<Tag> Tags { get; set; }
    }
}
