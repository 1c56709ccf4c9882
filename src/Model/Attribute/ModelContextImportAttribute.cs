namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks a class or interface whose members are imported into the model context.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Interface)]
    public class ModelContextImportAttribute : MappingAttribute
    {
    }
}
