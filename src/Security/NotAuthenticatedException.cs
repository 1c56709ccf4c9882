namespace CALRIBEX.TELRARA.Security
{
    /// <summary>
    /// Raised when a request needs a signed-in user or a token and has none.
    /// </summary>
    public class NotAuthenticatedException : SecurityException
    {
        public NotAuthenticatedException() : base("Not authenticated.")
        {
        }
    }
}
