namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Base attribute for virtual relations.
    /// </summary>
    public abstract class VirtualRelationAttribute : MappingAttribute
    {
        /// <summary>
        /// Protected constructor: only the collection and item subclasses can be instantiated.
        /// </summary>
        protected VirtualRelationAttribute()
        {
        }
    }
}
