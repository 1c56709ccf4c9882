namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Specifies how items are removed from a list.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Property)]
    public class RemoveFromListMethodAttribute : MappingAttribute
    {
        /// <summary>
        /// Removal method.
        /// </summary>
        public RemoveFromListMethod Method { get; private set; }

        /// <summary>
        /// One attribute per class or property, so a member carries exactly one removal method.
        /// </summary>
        public RemoveFromListMethodAttribute(RemoveFromListMethod method)
        {
            // Private setter: the method cannot be changed after construction.
            Method = method;
        }
    }
}
