using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CRM.Planning.Tasks;

namespace CALRIBEX.TELRARA.Model.CRM.Planning.Tasks
{
	[Artwork("http://lib.example/icons/app/group.png")]
	[PersistedEntity]
	[ModuleItem("Module_Administration", SubModuleName = "Selectielijsten")]
    public class TaskAlternate : TitleDescriptionItem
	{
		[PersistedState]
		[DynamicEnumerator]
		[RelatedProperty("Tasks")]
        [Required]
		public virtual TaskCategory Category { get; set; }

		/// <summary>
		/// Example output: "Category &gt; Name".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} > {1}", Category, Name);
		}

		/// <summary>
		/// Paired with SkillAlternate.PossibleTasks; OptionalSkills pairs with OptionalTasks.
		/// </summary>
		[RelatedProperty("PossibleTasks")]
		[PersistedState]
		public virtual IList<SkillAlternate> RequiredSkills { get; set; }

		[RelatedProperty("OptionalTasks")]
		[PersistedState]
		public virtual IList<SkillAlternate> OptionalSkills { get; set; }
	}
}
