using CALRIBEX.TELRARA.Security;
namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Declares a virtual environment for a type on the assembly.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    public class VirtualEnvironmentAttribute : MappingAttribute
    {
        /// <summary>
        /// Name, Type and ModuleName come only from the constructor; the settable properties are
        /// named arguments and keep their defaults if omitted.
        /// </summary>
        public string Name { get; private set; }

        public bool OverrideBaseQuery { get; set; }

        /// <summary>
        /// Defaults to FullControl in the constructor, so an environment only restricts access when
        /// this is set lower.
        /// </summary>
        public AuthorizationLevel MaxPermissions { get; set; }

        public System.Type Type { get; private set; }

        public string QueryString { get; set; }

        public string ModuleName { get; private set; }

        public string SubModuleName { get; set; }

        public string Artwork { get; set; }

        public VirtualEnvironmentAttribute(System.Type type, string moduleName, string name)
        {
            // Set before the other values so the default holds whenever no MaxPermissions named
            // argument is given.
            MaxPermissions = AuthorizationLevel.FullControl;
            Type = type;
            this.ModuleName = moduleName;
            Name = name;
        }
    }
}
