namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// What EntityStore.ValidateAndThrow checks besides the entity itself.
    /// </summary>
    public enum EntityStoreValidationMode
    {
        /// <summary>
        /// The entity and the components it holds.
        /// </summary>
        Default,
        /// <summary>
        /// The entity only.
        /// </summary>
        DisableGlobalChildValidation
    }
}
