using CALRIBEX.TELRARA.Security;
using System;
namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Attribute to be placed on methods in DataModels. When a DataModel is instantiated in AppService, all methods that do not have this attribute or methods that have this attribute, but whose given permissions exceeds that of the EntityPermission, will be disabled.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Method)]
    public class RequiredPermissionAttribute : System.Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="permissions"></param>
        public RequiredPermissionAttribute(AuthorizationLevel permissions)
        {
            // The level is only stored here; methods without this attribute are disabled, so
            // leaving it off a model method hides that method.
            Permissions = permissions;
        }

        /// <summary>
        /// Returns the required level of permission for this method.
        /// </summary>
        public AuthorizationLevel Permissions { get; private set; }
    }
}
