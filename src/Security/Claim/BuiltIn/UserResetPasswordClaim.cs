using CALRIBEX.TELRARA.Security.AccessPolicy;
using CALRIBEX.TELRARA.Security.Principal;

namespace CALRIBEX.TELRARA.Security.Claim.BuiltIn
{
    public class UserResetPasswordClaim : Claim<User>
    {
        /// <summary>
        /// Only stored users that are not yet approved match; unsaved users never do.
        /// </summary>
        public override bool Validate( IContentPointer pointer )
        {
            if ( pointer.IsStored )
            {
                var user = pointer.GetWorkingObject() as User;

                if ( user != null )
                {
                    return !user.IsApproved;
                }
            }

            return false;
        }


        /// <summary>
        /// While it holds, Reset is denied for that user.
        /// </summary>
        protected override void Set( IContentPointer pointer, EnvironmentPermissionConfigurator<User> profile )
        {
            profile.DenyMethod( i => i.Reset() );
        }
    }
}
