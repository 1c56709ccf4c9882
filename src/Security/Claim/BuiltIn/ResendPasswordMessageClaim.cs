using CALRIBEX.TELRARA.Security.AccessPolicy;
using CALRIBEX.TELRARA.Security.Principal;

namespace CALRIBEX.TELRARA.Security.Claim.BuiltIn
{
    public class ResendPasswordMessageClaim : Claim<User>
    {
        /// <summary>
        /// Matches stored users that are unapproved or not yet notified. A user who is both
        /// approved and notified does not match.
        /// </summary>
        public override bool Validate( IContentPointer pointer )
        {
            if ( pointer.IsStored )
            {
                var user = pointer.GetWorkingObject() as User;

                if ( user != null )
                {
                    return (!user.IsApproved || !user.IsNotified);
                }
            }

            return false;
        }


        protected override void Set( IContentPointer pointer, EnvironmentPermissionConfigurator<User> profile )
        {
            profile.DenyMethod( i => i.ResendWelcomeMessage() );
        }
    }
}
