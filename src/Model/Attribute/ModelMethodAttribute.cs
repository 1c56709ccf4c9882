using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Marks a method that can be invoked on the model.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class ModelMethodAttribute : MappingAttribute
    {
        /// <summary>
        /// Question to confirm before the method is invoked.
        /// </summary>
        public string ConfirmMessage { get; set; }

        /// <summary>
        /// Defaults to FullControl, as in VirtualEnvironmentAttribute.
        /// </summary>
        public AuthorizationLevel MaxPermissions { get; set; }

        public ModelMethodAttribute()
        {
            MaxPermissions = AuthorizationLevel.FullControl;
        }
    }
}
