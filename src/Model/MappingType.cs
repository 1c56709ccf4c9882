namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// How a member is mapped, as ModelStore.GetMappingType reports it.
    /// </summary>
    public enum MappingType
    {
        Unknown,
        Property,
        DynamicEnumerator,
        RelatedCollection
    }
}
