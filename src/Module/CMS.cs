/*
 * Module setup for site content. Initialize registers the site, page view, menu, article, article
 * category and site message entity types, the site message claim, title translations, two
 * extension types, a content event listener and a sorter. It then defines two virtual environments
 * over SiteMessage that split messages by their Status value. Everything is registered inside
 * Initialize, so nothing here runs until the module base class calls that override.
 */
#region

using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.CMS;
using CALRIBEX.TELRARA.Resources;

#endregion

namespace CALRIBEX.TELRARA.Module
{
	public class CMS : Model.Module
	{
		protected override void Initialize()
		{
            RegisterType(typeof(WebSite));
            RegisterType<PageView>();
            RegisterType<MenuItem>();
            RegisterType<ArticleCategory>();
            RegisterType<Article>();
			RegisterType<SiteMessage>();
            RegisterClaim<SiteMessageClaim>();

			RegisterTitleTranslation<ModelTranslation>();

            RegisterVirtualEntity(typeof(IWebsiteContentExtensions));
            RegisterVirtualEntity(typeof(ISiteVisitorExtensions));

            RegisterEntityEventListener<IWebsiteContentEventListener>();

			// Register sorters
			RegisterModelSorter<Sorter>();

            // Answered messages are those whose Status equals "Replied"; the second argument
            // places them under Module_Archive, with Module_CMS as the third.
            RegisterVirtualEnvironment<SiteMessage>(
                "AnsweredMessage", "Module_Archive", "Module_CMS",
                "library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](2,3)",
                "Status == \"Replied\"",
                true);
            // New messages, filtered on Status "New", get their own environment under Module_CMS,
            // with an empty third argument.
            RegisterVirtualEnvironment<SiteMessage>(
                "SiteMessage", "Module_CMS", "",
                "library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](3,3)",
                "Status == \"New\"",
                true);
        }
	}
}
