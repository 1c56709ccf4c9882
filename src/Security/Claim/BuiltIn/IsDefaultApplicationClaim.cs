using CALRIBEX.TELRARA.Security.AccessPolicy;
using CALRIBEX.TELRARA.Security.Client;
using CALRIBEX.TELRARA.Security.Principal;

namespace CALRIBEX.TELRARA.Security.Claim.BuiltIn
{
    public class IsDefaultApplicationClaim : Claim<Client.Client>
    {
        /// <summary>
        /// Unsaved objects, and objects that are not clients, never match. The match is on Name
        /// equal to the configured application name.
        /// </summary>
        public override bool Validate( IContentPointer pointer )
        {
            if ( pointer.IsStored )
            {
                var client = pointer.GetWorkingObject() as Client.Client;

                if ( client != null )
                {
                    return client.Name == Application.Configuration.ApplicationName;
                }
            }

            return false;
        }


        /// <summary>
        /// The application's own client cannot be deleted, and its IsEnabled flag cannot be
        /// changed, so it cannot be switched off.
        /// </summary>
        protected override void Set( IContentPointer pointer, EnvironmentPermissionConfigurator<Client.Client> profile )
        {
            profile.Deny( AuthorizationLevel.Delete );
            profile.Deny( AuthorizationLevel.FullControl, i => i.IsEnabled );
        }
    }
}
