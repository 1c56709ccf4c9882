namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Attribute to input on member fields to indicate a parent/field Nhibernate relationship.
    /// </summary>
    public class ComponentParentRefenceAttribute : MappingAttribute
    {
    }
}
