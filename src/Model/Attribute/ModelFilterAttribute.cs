using System;
namespace CALRIBEX.TELRARA.Model.Attribute {
	/// <summary>
	///   An attribute for an entity member. The contents of it should be an interface in the same package as the entity containing this attribute.
	/// The same rules apply to interface members of this interface as to entity members, that is, the type of the member should not be an interface itself and should itself be a raw type (at the moment)
	/// 
	/// The class that should be used instead should implement all these properties as public properties. If you want to convert a class-instance to another class-instance, look into the 'convertClass' method
	/// </summary>
	public class ModelFilterAttribute : MappingAttribute {
	}
}
