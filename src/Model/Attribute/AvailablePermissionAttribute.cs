using CALRIBEX.TELRARA.Security;
namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Grants the given permissions to a particular object.
    /// </summary>
    public class AvailablePermissionAttribute : System.Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="permissions"></param>
        public AvailablePermissionAttribute(AuthorizationLevel permissions)
        {
            // No AttributeUsage is declared, so the default applies: any target, one instance per
            // member.
            Permissions = permissions;
        }

        /// <summary>
        /// Returns the permissions that are granted.
        /// </summary>
        public AuthorizationLevel Permissions { get; private set; }
    }
}
