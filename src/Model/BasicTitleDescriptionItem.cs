using System;

using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using System.Resources;
using CALRIBEX.TELRARA.Resources;
using System.Web.UI;
using CALRIBEX.TELRARA.Security;
using Attribute = System.Attribute;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Represents a title/description enabled persisted entity.
    /// </summary>
    public abstract class BasicTitleDescriptionItem : StorableObject
    {
        #region Properties

        /// <summary>
        /// Gets/sets a key value for the entity.
        /// </summary>
        [Searchable]
        [Required]
        [PersistedProperty(Length=75, Unique=true)]
        public virtual string Code { get; set; }

        /// <summary>
        /// Gets/sets the description for the record
        /// </summary>
        [PersistedProperty(Length=Int32.MaxValue)]
        [PropertyContext("Html")]
        public virtual string Description { get; set; }

        /// <summary>
        /// Gets/sets the title for the entity.
        /// </summary>
        [DefaultOutput]
        [Searchable]
        [PersistedProperty(Length=100)]
        [DefaultSortValue]
        [Required]
        public virtual string Name { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns Name, the default output column, so lists and logs show the title. It can be
        /// null on unsaved records, since Required is enforced elsewhere.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #endregion
    }
}
