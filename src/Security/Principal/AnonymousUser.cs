using System.Security.Principal;
using System.Web;

namespace CALRIBEX.TELRARA.Security.Principal
{
    /// <summary>
    /// Identity used when nobody is signed in. Its name is the fixed "ANONYMOUS" and its
    /// authentication type is empty.
    /// </summary>
    public class AnonymousUser : IIdentity
    {
        /// <summary>
        /// One shared instance; it holds no state.
        /// </summary>
        public static readonly AnonymousUser Default = new AnonymousUser();


        string IIdentity.AuthenticationType
        {
            get
            {
                return "";
            }
        }


        string IIdentity.Name
        {
            get
            {
                return "ANONYMOUS";
            }
        }


        bool IIdentity.IsAuthenticated
        {
            get
            {
                return false;
            }
        }
    }
}
