using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CMS
{
    [ModuleItem("Module_Administration", SubModuleName = "Module_CMS"), PersistedEntity, Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](1,28)"), AvailableImage(0, "Default", 1, DestinationWidth = 1200, DestinationHeight = 800, IsDefaultImage = true)]
    public class ArticleCategory : BasicHierarchyTitleDescriptionItem<ArticleCategory>, IWebsiteContent
    {
        /// <summary>
        /// The name is returned unchanged; escaping for use in a URL is up to the caller.
        /// </summary>
        public virtual string GetUrlString()
        {
            return this.Name;
        }

        public virtual ItemPublishSettings PublishSettings { get; set; }
    }
}
