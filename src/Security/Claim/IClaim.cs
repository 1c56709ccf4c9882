namespace CALRIBEX.TELRARA.Security.Claim
{
    /// <summary>
    /// A rule that narrows the permission of one object instance, decided per request.
    /// </summary>
    public interface IClaim
    {
        /// <summary>
        /// True when the pointer addresses the claim's type and the claim holds for it.
        /// </summary>
        bool CanApply(IContentPointer pointer);

        /// <summary>
        /// Writes the claim's denies and allows into the permission of the pointer's environment.
        /// </summary>
        void Apply(IContentPointer pointer, EnvironmentPermission permission);
    }
}
