using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.ProductManagement
{
    [ModuleItem("Module_Administration", SubModuleName = "Accounting")]
    [PersistedEntity]
	[Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](3,15)")]
	public class Discount : TitleDescriptionItem
	{
		[PersistedState]
		public virtual decimal Percentage { get; set; }


		/// <summary>
		/// Returns the price reduced by Percentage percent; for example a Percentage of 25 on 80.00
		/// gives 80 - 20 = 60.00. Percentage is taken as a whole number, not a fraction.
		/// </summary>
		public virtual decimal GetPrice(decimal price)
		{
			if (Percentage == decimal.Zero)
			{
				return price;
			}

			decimal percentageFraction = Percentage / 100;
			return price - (price * percentageFraction);
		}

		/// <summary>
		/// Returns only the amount taken off, so GetPrice(p) + GetDiscount(p) == p; 25 percent of
		/// 80.00 is 20.00.
		/// </summary>
		public virtual decimal GetDiscount(decimal price)
		{
			if (Percentage == decimal.Zero)
			{
				return decimal.Zero;
			}

			decimal percentageFraction = Percentage / 100;
			return price * percentageFraction;
		}
	}
}
