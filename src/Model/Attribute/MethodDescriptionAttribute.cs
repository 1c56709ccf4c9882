namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Description of a method.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class MethodDescriptionAttribute : System.Attribute
    {
        /// <summary>
        /// Description text.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// The text is stored as given; null or empty is not rejected.
        /// </summary>
        public MethodDescriptionAttribute(string description)
        {
            // Read-only after construction.
            Description = description;
        }
    }
}
