using System;
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Security.KeyIssuer
{
    /// <summary>
    /// Picks the key issuer for a token. The token text is "&lt;issuer name&gt; &lt;credentials&gt;",
    /// as in the Authorization header ("apikey 0f3a...", "Basic dXNlcjpwYXNz"); names are matched
    /// lower-cased, as SecurityMapping registers them.
    /// </summary>
    public static class KeyIssuers
    {
        public static string GetIssuerName(RawToken token)
        {
            string text = (token.Value ?? string.Empty).Trim();
            int space = text.IndexOf(' ');

            return (space < 0 ? text : text.Substring(0, space)).ToLower();
        }

        public static string GetCredentials(RawToken token)
        {
            string text = (token.Value ?? string.Empty).Trim();
            int space = text.IndexOf(' ');

            return space < 0 ? string.Empty : text.Substring(space + 1).Trim();
        }

        /// <summary>
        /// A new instance of the issuer registered under the token's issuer name; null when none is.
        /// </summary>
        public static IKeyIssuer GetIssuer(IReadOnlyDictionary<string, Type> issuers, RawToken token)
        {
            Type type;

            if (token == null || !issuers.TryGetValue(GetIssuerName(token), out type))
                return null;

            return (IKeyIssuer)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Null for no token, an unknown issuer or credentials that match nothing.
        /// </summary>
        public static AuthenticationInformation Authenticate(IReadOnlyDictionary<string, Type> issuers, RawToken token)
        {
            var issuer = GetIssuer(issuers, token);

            return issuer == null ? null : issuer.Authenticate(token);
        }
    }
}
