using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CRM.Planning.Tasks;

namespace CALRIBEX.TELRARA.Model.CRM.Planning.Tasks
{
	/// <summary>
	/// Skill that tasks can require or accept as optional.
	/// </summary>
	[PersistedEntity]
	[ModuleItem("Module_Administration", SubModuleName = "Selectielijsten")]
	[Artwork("http://lib.example/icons/app/profession.png")]
	public class SkillAlternate : TitleDescriptionItem
	{
		/// <summary>
		/// Inverse side of TaskAlternate.RequiredSkills.
		/// </summary>
		[InverseRelatedProperty("RequiredSkills")]
		[PersistedState]
		public virtual IEnumerable<TaskAlternate> PossibleTasks { get; set; }

		/// <summary>
		/// Inverse side of TaskAlternate.OptionalSkills.
		/// </summary>
		[InverseRelatedProperty("OptionalSkills")]
		[PersistedState]
		public virtual IEnumerable<TaskAlternate> OptionalTasks { get; set; }
	}
}
