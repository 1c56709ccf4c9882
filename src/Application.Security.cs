using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Security.Principal;

namespace CALRIBEX.TELRARA
{
    public static partial class Application
    {
        /// <summary>
        /// The permission context of the current request, kept in the request cache.
        /// </summary>
        public static IPermissionContext SecurityContext
        {
            get { return Current == null ? null : Current.Cache.GetValue<IPermissionContext>(); }
            set { Current.Cache.SetValue(value); }
        }

        public static IUser User
        {
            get { return SecurityContext == null ? null : SecurityContext.User; }
        }

        public static bool IsUserSignedIn
        {
            get { return User != null && User.IsAllowedLogin(); }
        }
    }

    public partial class ApplicationContext
    {
        private readonly CurrentUser _user = new CurrentUser();

        public CurrentUser User
        {
            get { return _user; }
        }
    }

    /// <summary>
    /// The signed-in state of the current request (Application.Current.User): a user or an API
    /// client whose login is allowed.
    /// </summary>
    public class CurrentUser
    {
        public bool IsSignedIn
        {
            get { return Application.SecurityContext != null && Application.SecurityContext.IsAllowedLogin(); }
        }

        public void EnsureSignedIn()
        {
            if (!IsSignedIn) throw new NotAuthenticatedException();
        }
    }
}
