using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CRM
{
	/// <summary>
	/// Provides all contact information for communicating with a person.
	/// </summary>
	public class Communication
	{
		/// <summary>
		/// Contact details kept on a person.
		/// </summary>
		[PersistedState]
		[Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](1,10)")]
		public virtual string PhoneNumber { get; set; }

		[PersistedState]
		[PropertyContext("Email")]
		[Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](9,11)")]
		public virtual string EmailAddress { get; set; }
	}
}
