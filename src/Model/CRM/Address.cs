using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.GIS;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.CRM
{
	[PersistedEntity]
	[ModuleItem("CRM")]
	[Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](10,21)")]
	public class Address : DefaultStorableObject, IGISCoordinateProvider
	{
		/// <summary>
		/// Example: "Main 12a 1234 AB, City"; the street part appears only when both street and
		/// number are present.
		/// </summary>
		public override string ToString()
		{
			var addressValue = string.Empty;
			var regionValue = string.Empty;
			if (!string.IsNullOrWhiteSpace(Street) && !string.IsNullOrWhiteSpace(Number))
			{
				addressValue = string.Format("{0} {1}{2}", Street, Number, NumberAddition).Trim();
			}
			if (!string.IsNullOrWhiteSpace(ZipCode))
				regionValue = ZipCode.Trim();
			if (!string.IsNullOrWhiteSpace(City))
			{
				if (!string.IsNullOrWhiteSpace(ZipCode))
					regionValue += ", " + City;
				else
					regionValue += City;
			}
			if (!string.IsNullOrWhiteSpace(addressValue) && !string.IsNullOrEmpty(regionValue))
				return string.Format("{0} {1}", addressValue, regionValue);
			else if (!string.IsNullOrEmpty(regionValue))
				return regionValue;
			else if (!string.IsNullOrWhiteSpace(addressValue))
				return addressValue;
			return string.Empty;
		}

		[PersistedState]
		[Searchable]
		[DefaultOutput]
		[PropertyContext("Suggest")]
        [Required]
		public virtual string City { get; set; }

		[PersistedState]
		[DynamicEnumerator]
        [Required]
		public virtual Country Country { get; set; }

		[DefaultOutput]
		[PersistedState]
		[ValidationExpression(@"^\d+$", "Geen geldig huisnummer")]
        [Required]
		public virtual string Number { get; set; }

		[DefaultOutput]
		[PersistedState]
		public virtual string NumberAddition { get; set; }

		[Searchable]
		[DefaultOutput]
		[PersistedState]
		[PropertyContext("Suggest")]
        [Required]
		public virtual string Street { get; set; }

		[Searchable]
		[DefaultOutput]
		[PersistedState]
        [Required]
		[ValidationExpression(@"^[1-9][0-9]{3}\s?[a-zA-Z]{2}$", "Geen geldige postcode opmaak voor Nederland (vier cijfers en twee letters", Required=false)]
		public virtual string ZipCode { get; set; }

		/// <summary>
		/// Location carries AuthorizationLevel.None as its available permission.
		/// </summary>
		[AvailablePermission(AuthorizationLevel.None)]
		public virtual Coordinate Location { get; set; }

		/// <summary>
		/// String used for geocoding; the country is added only when it is set.
		/// </summary>
		public virtual string GetGISLocationString()
		{
			if (Country != null)
				return string.Format("{0} {1}, {2}, {3}, {4}", Street, Number, ZipCode, City, Country);
			return string.Format("{0} {1}, {2}, {3}", Street, Number, ZipCode, City);
		}
	}
}
