namespace CALRIBEX.TELRARA.Security.AccessPolicy.BuiltIn
{
    /// <summary>
    /// An access policy with a full authorizationlevel for every environment
    /// </summary>
    public class FullAccessPolicy : AccessPolicy
    {
        /// <summary>
        /// Grants every feature and full control everywhere, and registers every format handler.
        /// </summary>
        protected override void Set()
        {
            this.AllowAllFeatures();
            this.AllowAll(AuthorizationLevel.FullControl);

            this.RegisterAllApiHandlers();
        }
    }
}
