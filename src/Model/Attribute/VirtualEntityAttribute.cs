namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks a class as a virtual entity.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class VirtualEntityAttribute : MappingAttribute
    {
    }
}
