using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Security.Claim;
using System.Linq;
using CALRIBEX.TELRARA.Mapping;
using System.CodeDom;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Grants access to entity history records; deleted entries are further restricted.
    /// </summary>
    public class EntityHistoryClaim : Claim<EntityHistory>
    {
        public override bool Validate(IContentPointer pointer)
        {
            // Only stored pointers are handled, since Set loads the record by its identifier.
            return pointer.IsStored;
        }

        protected override void Set(IContentPointer pointer, CALRIBEX.TELRARA.Security.EnvironmentPermissionConfigurator<EntityHistory> profile)
        {
            var instance = EntityStore.Load<EntityHistory>(pointer.Identifier);
            // For history of a deleted entity, the old value, new value and path cannot be
            // selected; other fields stay readable.
            if (instance.Type == EntityHistoryType.Delete)
            {
                profile.Deny(AuthorizationLevel.Select, i => i.OldValue);
                profile.Deny(AuthorizationLevel.Select, i => i.NewValue);
                profile.Deny(AuthorizationLevel.Select, i => i.Path);
            }
        }
    }
}
