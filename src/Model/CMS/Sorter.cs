using System.Linq;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Module;

namespace CALRIBEX.TELRARA.Model.CMS
{
    public class Sorter : ModelSorter
    {
        /// <summary>
        /// Each chain sets the display order of an entity's properties in the model.
        /// </summary>
        protected override void Sort()
        {
            //CMS admin
            SetOrder<SiteMessage>().ThenBy(i => i.Status).ThenBy(i => i.Sender).ThenBy(i => i.Subject).ThenBy(i => i.Message).ThenBy(i => i.Reply);

            //CMS model
            SetOrder<Article>().ThenBy(i => i.Category).ThenBy(i => i.Title).ThenBy(i => i.Content);


            SetOrder<FAQItem>().ThenBy(i => i.Title).ThenBy(i => i.Question).ThenBy(i => i.Answer);
            // Parent comes before code and name so items are shown within their place in the
            // hierarchy.
            SetOrder<MenuItem>().ThenBy(i => i.Parent).ThenBy(i => i.Code).ThenBy(i => i.Name).ThenBy(i => i.Description);
            SetOrder<ArticleCategory>().ThenBy(i => i.Parent).ThenBy(i => i.Code).ThenBy(i => i.Name).ThenBy(i => i.Description);

            SetOrder<BannerPublishSettings>().ThenBy(i => i.PublishToBanner).ThenBy(i=>i.SloganLine1).ThenBy(i=>i.SloganLine2);
            SetOrder<MenuPublishSettings>().ThenBy(i => i.PublishToMenu).ThenBy(i => i.MenuTitle);
            SetOrder<HomepagePublishSettings>().ThenBy(i => i.PublishToHomePage);
            // Enabled is listed first because the dates only matter when date limitation is on.
            SetOrder<DatePublishSettings>().ThenBy(i => i.Enabled).ThenBy(i => i.StartDate).ThenBy(i=>i.EndDate);
        }
    }
}
