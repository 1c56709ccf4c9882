using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Communication.Email;
using CALRIBEX.TELRARA.Model.CRM;
using CALRIBEX.TELRARA.Model.FileStore;
using CALRIBEX.TELRARA.Model.ProductManagement;

namespace CALRIBEX.TELRARA.Model.Sales
{
	[ModuleItem("Module_Administration", SubModuleName = "CRM")]
	[PersistedEntity]
	public class CustomerType : BasicTitleDescriptionItem
	{
		/// <summary>
		/// Required, so every customer type carries a discount that Customer.GetDiscount can
		/// return.
		/// </summary>
		[DynamicEnumerator]
		[PersistedState]
		[Required]
		public virtual Discount Discount 
		{
			get;
			set;
		}
	}
}
