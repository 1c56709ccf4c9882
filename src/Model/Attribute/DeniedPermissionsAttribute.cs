using CALRIBEX.TELRARA.Security;
using System;
namespace CALRIBEX.TELRARA.Model.Attribute {
	/// <summary>
	///   This attribute is placed onto properties on entities, the following interface attributes are defined by no means define that a class HAS a particular property, but indicate the property is of that type.
	/// The actual behaviour of such a property is defined through a view. When attempting to use these types in a view, it will attempt to find a view for that specific interface and load that into the framework.
	/// </summary>
	public class DeniedPermissionsAttribute : System.Attribute {
		/// <summary>
		/// No AttributeUsage is declared, so the default applies: any target, one instance per
		/// member, inherited by subclasses.
		/// </summary>
		public DeniedPermissionsAttribute(AuthorizationLevel permissions) {
			// Stored as given; whether the value combines several levels depends on how
			// AuthorizationLevel is declared.
			Permissions = permissions;
		}

		/// <summary>
		///   Returns the Permissions that are to be denied to a particular object, ie, specifies permissions that aren't available to the user, which signals that he should be
		/// denied access. This permission is granted through the AvailablePermissionAttribute
		/// </summary>
		public AuthorizationLevel Permissions { get; private set; }
	}
}
