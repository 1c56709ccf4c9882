using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CRM.Planning.Tasks;

namespace CALRIBEX.TELRARA.Model.CRM.Planning.Tasks
{
	/// <summary>
	/// Groups task alternates.
	/// </summary>
	[PersistedEntity]
    public class TaskCategory : TitleDescriptionItem
	{
		/// <summary>
		/// Inverse side of TaskAlternate.Category.
		/// </summary>
		[PersistedState]
		[InverseRelatedProperty("Category")]
		public virtual IEnumerable<TaskAlternate> Tasks { get; set; }
	}
}
