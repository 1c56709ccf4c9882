namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks a property or parameter that must have a value.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Parameter)]
    public class RequiredAttribute : MappingAttribute
    {
    }
}
