namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks a static extension method that is invoked as a model method of the extended type.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class VirtualModelMethodAttribute : ModelMethodAttribute
    {
        public string ExecuteLabel { get; set; }

        /// <summary>
        /// Message shown after the method ran.
        /// </summary>
        public string InvokedMessage { get; set; }
    }
}
