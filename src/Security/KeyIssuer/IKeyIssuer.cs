namespace CALRIBEX.TELRARA.Security.KeyIssuer
{
    /// <summary>
    /// Turns the credentials of a token into the client (and user) they belong to. Registered by
    /// name; a token "&lt;name&gt; &lt;credentials&gt;" goes to the issuer of that name.
    /// </summary>
    public interface IKeyIssuer
    {
        /// <summary>
        /// Null when the credentials match no client or user.
        /// </summary>
        AuthenticationInformation Authenticate(RawToken token);
    }
}
