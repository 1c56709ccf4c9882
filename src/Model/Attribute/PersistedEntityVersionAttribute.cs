namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks a property as the version of a persisted entity.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class PersistedEntityVersionAttribute : PersistedStateAttribute
    {
    }
}
