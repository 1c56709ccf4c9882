using System;
using CALRIBEX.TELRARA.Model.ProductManagement;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.ProductManagement
{
	/// <summary>
	/// EndDate is nullable so a sale can run with no end; StartDate is always present.
	/// </summary>
	public class SaleDateSettings
	{
		[PersistedState]
		public virtual DateTime StartDate { get; set; }

		[PersistedState]
		public virtual DateTime? EndDate { get; set; }
	}
}
