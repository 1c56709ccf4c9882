using System.Web;

namespace CALRIBEX.TELRARA.Security
{
    public class StaticPasswordGenerator : IPasswordGenerator
    {
        #region IPasswordGenerator Members

        /// <summary>
        /// Returns the same literal on every call, so all generated passwords are identical.
        /// </summary>
        public string GenerateNewPassword()
        {
            return "Welkom!@#";
        }

        #endregion
    }
}
