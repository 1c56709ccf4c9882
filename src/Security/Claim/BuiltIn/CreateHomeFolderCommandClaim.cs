using CALRIBEX.TELRARA.Security.AccessPolicy;
using CALRIBEX.TELRARA.Security.Client;
using CALRIBEX.TELRARA.Security.Principal;

namespace CALRIBEX.TELRARA.Security.Claim.BuiltIn
{
    public class CreateHomeFolderCommandClaim : Claim<User>
    {
        /// <summary>
        /// Holds only while the default home directory is missing on disk.
        /// </summary>
        public override bool Validate( IContentPointer pointer )
        {
            return !System.IO.Directory.Exists( User.DefaultHomeDirectory );
        }


        /// <summary>
        /// While it holds, calls to CreateHomeFolder are denied.
        /// </summary>
        protected override void Set( IContentPointer pointer, EnvironmentPermissionConfigurator<User> profile )
        {
            profile.DenyMethod( i => i.CreateHomeFolder() );
        }
    }
}
