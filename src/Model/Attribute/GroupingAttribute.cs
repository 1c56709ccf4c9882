using System;
namespace CALRIBEX.TELRARA.Model.Attribute {
	/// <summary>
	///   Attribute to input on a member that the interpreter will analyze, this member will denote the NHibernate 'Many-To-Many' relationship.
	/// </summary>
	public class GroupingAttribute : MappingAttribute {
	}
}
