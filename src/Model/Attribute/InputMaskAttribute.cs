namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Input mask for a property or parameter.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Parameter)]
    public class InputMaskAttribute : MappingAttribute
    {
        /// <summary>
        /// The mask string is stored without validation.
        /// </summary>
        public InputMaskAttribute(string mask)
        {
            // Private setter: the mask is fixed after construction.
            Mask = mask;
        }

        /// <summary>
        /// The mask.
        /// </summary>
        public string Mask { get; private set; }
    }
}
