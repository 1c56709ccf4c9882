using System.Security.Principal;

namespace CALRIBEX.TELRARA.Security.Principal
{
    public class UserWrapper : IIdentity
    {
        private IUser _user;

        public IUser User => _user;

        public UserWrapper( IUser user )
        {
            _user = user;
        }



        public string AuthenticationType => "OAuth2";


        /// <summary>
        /// A null user, or one whose IsAllowedLogin is false, counts as not authenticated.
        /// </summary>
        public bool IsAuthenticated
        {
            get
            {
                return _user != null && _user.IsAllowedLogin();
            }
        }


        /// <summary>
        /// Returns an empty string instead of throwing when no user is wrapped.
        /// </summary>
        public string Name
        {
            get
            {
                if ( _user == null )
                {
                    return string.Empty;
                }
                return _user.UserName;
            }
        }
    }
}
