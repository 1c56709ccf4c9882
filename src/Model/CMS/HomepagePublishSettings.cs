using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CMS
{
	/// <summary>Represents the entity's homepage publish settings</summary>
	public class HomepagePublishSettings
	{
		/// <summary>Gets or sets a value indicating whether to publish to the homepage</summary>
		[PersistedState()]
		public virtual bool PublishToHomePage { get; set; }
	}
}
