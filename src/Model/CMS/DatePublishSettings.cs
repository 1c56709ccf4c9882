using System;
using System.Linq;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CMS
{
	/// <summary>Represents the entity's date publish settings</summary>
	public class DatePublishSettings
	{
		/// <summary>Gets or sets a value indicating whether to enforce publish period dates</summary>
		[PersistedState()]
		public virtual bool Enabled { get; set; }

		/// <summary>Gets or sets the start date that determines when the entity will be displayed on the frontend</summary>
		[PersistedState, ConditionalAvailability("Enabled", true), Required]
		public virtual DateTime StartDate { get; set; }

		/// <summary>Gets or sets the optional end date when the entity will be automatically hidden from the frontend</summary>
		[PersistedState, ConditionalAvailability("Enabled", true), PropertyContext("DateTime")]
		public virtual Nullable<DateTime> EndDate { get; set; }
	}
}
