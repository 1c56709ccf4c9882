using System;
using System.Linq;
using System.Security.Permissions;
using CALRIBEX.TELRARA.Model.Attribute;
using System.Linq.Expressions;

namespace CALRIBEX.TELRARA.Model.CMS
{
    [VirtualEntity]
    public static class IWebsiteContentExtensions
    {
        [VirtualModelMethod,Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](6,16)")]
        public static void AddPageView(this IWebsiteContent sender, [DynamicEnumerator]ISiteVisitor visitor,DateTime visitDate)
        {
            // Each call stores a new row, so repeated calls for the same visitor and date produce
            // duplicate page views.
            EntityHelper.Save(new PageView()
            {
                Date=visitDate,
                Content=sender,
                Visitor=visitor
            });
        }

        /// <summary>
        /// Returns the single settings row for a content type, creating and saving it on first
        /// request.
        /// </summary>
        [VirtualRootRelatedItem(typeof(IWebsiteContent))]
        [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](5,3)")]
        public static EnvironmentPublishSettings GetEnvironmentPublishSettings(Type type)
        {
            // If several rows share a type, only the first found is used.
            EnvironmentPublishSettings result = EntityStore.Query<EnvironmentPublishSettings>().Where(i => i.Type == type).FirstOrDefault();
            if (result == null)
            {
                result = new EnvironmentPublishSettings();
                result.Type = type;
                // Saved eagerly so the returned object already has its identity and a later call
                // finds it instead of creating a second one.
                EntityHelper.SaveEager(result);
            }
            return result;
        }
    }
}
