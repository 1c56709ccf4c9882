using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CRM
{
	/// <summary>
	/// Family links between items of one family-tree type; each link may be empty.
	/// </summary>
	public class FamilyRelation<T> where T : IFamilyTreeItem
	{
		[DynamicEnumerator]
		[PersistedState]
		public virtual T Father { get; set; }

		[DynamicEnumerator]
		[PersistedState]
		public virtual T Mother { get; set; }

		[DynamicEnumerator]
		[PersistedState]
		public virtual T Partner { get; set; }
	}
}
