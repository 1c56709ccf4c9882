namespace CALRIBEX.TELRARA.Security.AccessPolicy.BuiltIn
{
    /// <summary>
    /// An access policy with select and query authorization for every environment
    /// </summary>
    public class ReadOnlyAccessPolicy : AccessPolicy
    {
        /// <summary>
        /// Grants only select and query, enables no features, and registers every format handler.
        /// </summary>
        protected override void Set()
        {
            this.AllowAll(AuthorizationLevel.Select | AuthorizationLevel.Query);

            this.RegisterAllApiHandlers();
        }
    }
}
