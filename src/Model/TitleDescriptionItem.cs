/*
 * Abstract base for stored items carrying a code, a name and a description, each declared as a
 * virtual property tagged with persistence and behaviour attributes.
 */
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model
{
    public abstract class TitleDescriptionItem : DefaultStorableObject
    {
        [Searchable]
        [Required]
        [PersistedProperty(Length = 75, Unique = true)]
        [DefaultSortValue]
        public virtual string Code { get; set; }

        [PersistedProperty(Length = int.MaxValue)]
        [PropertyContext("Html")]
        public virtual string Description { get; set; }

        [DefaultOutput]
        [Searchable]
        [PersistedProperty(Length = 100)]
        [DefaultSortValue]
        [Required]
        public virtual string Name { get; set; }

        public override string ToString()
        {
            // Returns Name as is, so an instance whose Name is unset yields null.
            return Name;
        }
    }
}
