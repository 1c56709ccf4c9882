using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CRM
{
	/// <summary>
	/// Social media handles stored as plain text.
	/// </summary>
	public class SocialMedia
	{
		[PersistedState]
		public virtual string Twitter { get; set; }

		[PersistedState]
		public virtual string Facebook { get; set; }
	}
}
