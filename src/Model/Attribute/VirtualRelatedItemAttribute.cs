namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks a method that returns a virtually related item.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class VirtualRelatedItemAttribute : VirtualRelationAttribute
    {
    }
}
