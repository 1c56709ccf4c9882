using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Serialization;

namespace CALRIBEX.TELRARA.Model.CMS
{
    public abstract class ContentItem : DefaultStorableObject, IWebsiteContent
    {
        /// <summary>
        /// Gives null while Title is unset.
        /// </summary>
        public override string ToString()
        {
            return this.Title;
        }

        [PersistedProperty(Length = 8000), Required, Searchable]
        public virtual string Title { get; set; }

        [PersistedProperty(Length = 8000), PropertyContext("HtmlAdvanced"), Required]
        public virtual string Content { get; set; }

        /// <summary>
        /// The Title as it stands; two items with the same title give the same string.
        /// </summary>
        public virtual string GetUrlString()
        {
            return this.Title;
        }

        public virtual ItemPublishSettings PublishSettings { get; set; }
    }
}
