using System;
using System.Security.Permissions;
using CALRIBEX.TELRARA.Model.Attribute;
using System.Linq.Expressions;
using CALRIBEX.TELRARA.Module;

namespace CALRIBEX.TELRARA.Model.CMS
{
    public class IWebsiteContentEventListener : EntityEventListener<IWebsiteContent>
    {
        /// <summary>
        /// New content without publish settings gets defaults, with date limitation on and
        /// publishing starting at the insert time.
        /// </summary>
        protected override void OnInsert(IWebsiteContent entity)
        {
            if (entity.PublishSettings == null)
            {
                entity.PublishSettings = new ItemPublishSettings();
                entity.PublishSettings.Teaser = String.Empty;
                entity.PublishSettings.Period = new DatePublishSettings();
                entity.PublishSettings.Period.StartDate = DateTime.Now;
                entity.PublishSettings.Period.Enabled = true;
                // Saves the entity again so the defaults are persisted with it.
                EntityHelper.Save(entity);
            }
            base.OnInsert(entity);
        }
    }
}
