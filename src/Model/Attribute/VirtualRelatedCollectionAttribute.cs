namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks a method that returns a virtually related collection.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class VirtualRelatedCollectionAttribute : VirtualRelationAttribute
    {
    }
}
