using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Communication.Email {
	/// <summary>
	/// A sender address with a display name.
	/// </summary>
	[PersistedEntity]
	public class AuthorizedSender : DefaultStorableObject {
		private string _emailAddress;

		/// <inheritdoc />
		public override string ToString() {
			return string.Format("{0} ({1})", FriendlyName, EmailAddress);
		}

		[ValidationExpression(@"^[\w-]+(\.[\w-]+)*@([a-z0-9-]+(\.[a-z0-9-]+)*?\.[a-z]{2,6}|(\d{1,3}\.){3}\d{1,3})(:\d{4})?$", "Geen geldig e-mailadres.")]
		[PropertyContext("Suggest")]
		[PersistedState]
		public virtual string EmailAddress {
			get { return _emailAddress; }
			set { _emailAddress = value != null ? value.Replace(@" ", "").Trim() : value; }
		}

		[PersistedState]
		public virtual string FriendlyName { get; set; }
	}
}
