using System.Collections.Generic;
using System.Linq;

namespace CALRIBEX.TELRARA.Security
{
    public class EnvironmentPermissionConfigurator
    {

        protected bool IsLazy { get; set; }

        public EnvironmentPermissionConfigurator SetLazyness(bool value)
        {

            IsLazy = value;

            return this;

        }

        /// <summary>
        /// Starts empty so AllowAll works without a null check when the constructor receives null.
        /// </summary>
        private List<EnvironmentPermission> _permissions =
            new List<EnvironmentPermission>();

        /// <summary>
        /// Internal, so only code in this assembly can create a configurator. The array is copied
        /// into a new list, so later changes to the caller's array do not affect it.
        /// </summary>
        internal EnvironmentPermissionConfigurator(params EnvironmentPermission[] permissions)
        {

            if (permissions != null)
            {
                _permissions = permissions.ToList();
            }

        }

        public EnvironmentPermissionConfigurator AllowAll()
        {
            return AllowAll(AuthorizationLevel.FullControl);
        }

        /// <summary>
        /// Applies the level to every environment and returns this for chaining; with no
        /// environments it does nothing.
        /// </summary>
        public EnvironmentPermissionConfigurator AllowAll(AuthorizationLevel level)
        {

            foreach(var permission in _permissions)
            {
                permission.AllowAll(level);
            }

            return this;

        }
    }

}
