namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks a method that returns a related item of the given entity type.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class VirtualRootRelatedItemAttribute : MappingAttribute
    {
        /// <summary>
        /// Type of the related entity.
        /// </summary>
        public System.Type EntityType { get; private set; }

        /// <summary>
        /// The type is stored without checks; a null or non-entity type is not rejected here.
        /// </summary>
        public VirtualRootRelatedItemAttribute(System.Type entityType)
        {
            // Private setter: the type is fixed once the attribute is constructed.
            EntityType = entityType;
        }
    }
}
