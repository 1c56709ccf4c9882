using System;
namespace CALRIBEX.TELRARA.Model.Attribute {
	/// <summary>
	/// Marks static entry points such as CreateAdministration and BuildInvoices, which run without
	/// an entity instance.
	/// </summary>
	[AttributeUsage(System.AttributeTargets.Method)]
	public class GlobalModelMethodAttribute : ModelMethodAttribute {
		/// <summary>
		/// Has no data of its own; the attribute type alone carries the meaning.
		/// </summary>
		public GlobalModelMethodAttribute() {
		}
	}
}
