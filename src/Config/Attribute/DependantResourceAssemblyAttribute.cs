using System;

namespace CALRIBEX.TELRARA.Config.Attribute
{
    /**
     * Integrates resources to the TELRARA. 
     * Place this attribute on assembly level to signal that the containing 
     * assembly has further dependant resources. 
     */
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependantResourceAssemblyAttribute : System.Attribute
    {
		private readonly Type _resource;

        /// <summary>
        /// The type is kept so the assembly that provides the resources can be found through it.
        /// </summary>
        public DependantResourceAssemblyAttribute(Type t)
        {
            _resource = t;
        }

        /**
         * The type that provides the assembly's resources.
         */
        public Type Resource
        {
            get { return _resource; }
        }
    }
}
