using System.Linq;
using System.Security.Permissions;
using CALRIBEX.TELRARA.Model.Attribute;
using System.Linq.Expressions;

namespace CALRIBEX.TELRARA.Model.CMS
{
    [VirtualEntity]
    public static class ISiteVisitorExtensions
    {
        [VirtualRelatedCollection, InsertPath("InsertPath_History")]
        [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](8,25)")]
        public static IQueryable<SiteMessage> GetMessages(this ISiteVisitor customer)
        {
            // A null visitor yields a null query rather than an empty one, so callers must check
            // for null.
            if (customer == null)
            {
                return null;
            }
            // The query is only composed here and runs when enumerated; messages match on the
            // visitor entity as sender.
            return EntityStore.Query<SiteMessage>().Where(i => i.Sender == customer);
        }

        [VirtualRelatedCollection, InsertPath("InsertPath_History")]
        [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](6,16)")]
        public static IQueryable<PageView> PageViews(this ISiteVisitor customer)
        {
            // Same null rule as GetMessages: a null visitor yields a null query.
            if (customer == null)
            {
                return null;
            }
            // Newest views come first.
            return EntityStore.Query<PageView>().Where(i => i.Visitor == customer).OrderByDescending(i => i.Date);
        }
    }
}
