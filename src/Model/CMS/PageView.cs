using System;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CMS
{
    /// <summary>
    /// Page views cannot be queried directly; visitor and content can still be used to query them
    /// from their side.
    /// </summary>
    [DeniedPermissions(Security.AuthorizationLevel.Query)]
    [PersistedEntity]
    public class PageView:StorableObject
    {
        [AvailablePermission(Security.AuthorizationLevel.Select | Security.AuthorizationLevel.Query)]
        [PersistedState]
        [DynamicEnumerator]
        public virtual ISiteVisitor Visitor { get; set; }

        [AvailablePermission(Security.AuthorizationLevel.Select | Security.AuthorizationLevel.Query)]
        [PersistedState]
        [DynamicEnumerator]
        public virtual IWebsiteContent Content { get; set; }

        [PersistedState]
        public virtual DateTime Date { get; set; }
    }
}
