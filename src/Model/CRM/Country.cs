using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CRM.Planning;

namespace CALRIBEX.TELRARA.Model.CRM
{
	/// <summary>
	/// Country with a title, description and ISO code.
	/// </summary>
	[PersistedEntity]
	public class Country : TitleDescriptionItem
	{
		[PersistedState]
		public virtual string ISOCode { get; set; }
	}
}
