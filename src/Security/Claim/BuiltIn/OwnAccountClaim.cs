using CALRIBEX.TELRARA.Security.AccessPolicy;
using CALRIBEX.TELRARA.Security.Principal;

namespace CALRIBEX.TELRARA.Security.Claim.BuiltIn
{
    public class OwnAccountClaim : Claim<User>
    {
        /// <summary>
        /// Matches only when a user is signed in and the pointer's ID equals that user's ID.
        /// Anonymous requests never match.
        /// </summary>
        public override bool Validate( IContentPointer pointer )
        {
            if ( Application.IsUserSignedIn )
            {
                return pointer.Identifier == Application.User.ID;
            }
            else
                return false;
        }


        /// <summary>
        /// Signed-in users cannot delete their own account or resend their own welcome message.
        /// </summary>
        protected override void Set( IContentPointer pointer, EnvironmentPermissionConfigurator<User> profile )
        {
            profile.DenyMethod( i => i.ResendWelcomeMessage() );

            profile.Deny( AuthorizationLevel.Delete );
            
            // Users cannot approve, unlock or reset themselves. They also cannot edit their own
            // profile, notification or expiry flags.
            profile.Deny( AuthorizationLevel.Write, i => i.IsApproved )
                .DenyMethod( i => i.Reset() )
                .Deny( AuthorizationLevel.Write, i => i.IsLockedOut )
                .Deny( AuthorizationLevel.Write, i => i.IsNotified )    
                .Deny( AuthorizationLevel.Write, i =>i.Profile )
                .Deny( AuthorizationLevel.Write, i => i.PasswordExpired );    
        }
    }
}
