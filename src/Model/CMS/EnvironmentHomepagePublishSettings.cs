using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CMS
{
	/// <summary>Represents the entity's homepage publish settings</summary>
	public class EnvironmentHomepagePublishSettings
	{
		/// <summary>Gets or sets a value indicating whether to publish to the homepage</summary>
		[PersistedState()]
		public virtual bool PublishToHomePage { get; set; }

		/// <summary>Gets or sets short title to display on the homepage</summary>
		[PersistedState, Required, ConditionalAvailability("PublishToHomePage", true)]
		public virtual string ShortTitle { get; set; }
	}
}
