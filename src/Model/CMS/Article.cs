using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CMS
{
    [ModuleItem("Module_CMS"), PersistedEntity, Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](7,3)"), AvailableImage(0, "Default", 1, DestinationWidth = 1200, DestinationHeight = 800, IsDefaultImage = true), AvailableImage(1, "AdditionalImages", 10, DestinationWidth = 1200, DestinationHeight = 800)]
    public class Article : ContentItem, ITreeItem
    {
        [PersistedState]
        [DynamicEnumerator, Required]
        public virtual ArticleCategory Category { get; set; }


        /// <summary>
        /// The tree parent is the Category, so GetParent returns null while Category is unset.
        /// </summary>
        public virtual ITreeItem GetParent()
        {
            return this.Category;
        }

        /// <summary>
        /// The description is the whole HTML Content, not a shortened summary.
        /// </summary>
        public virtual string GetDescription()
        {
            return this.Content;
        }
    }
}
