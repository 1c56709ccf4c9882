using System;
using System.Linq;
using System.Text;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Security.Client;

namespace CALRIBEX.TELRARA.Security.KeyIssuer
{
    /// <summary>
    /// Issuer "basic" (HTTP basic authentication): the credentials are Base64 of
    /// "user name:password" of a user of a BasicApiClient.
    /// </summary>
    public class BasicKeyIssuer : IKeyIssuer
    {
        public AuthenticationInformation Authenticate(RawToken token)
        {
            string credentials;

            try
            {
                // Malformed Base64 means failed authentication rather than an error.
                credentials = Encoding.UTF8.GetString(Convert.FromBase64String(KeyIssuers.GetCredentials(token)));
            }
            catch (FormatException)
            {
                return null;
            }

            // Split at the first colon, so the password may contain colons, e.g. "ann:a:b" gives
            // ann and a:b.
            int colon = credentials.IndexOf(':');

            if (colon < 0)
                return null;

            string userName = credentials.Substring(0, colon);
            string password = credentials.Substring(colon + 1);

            // The first client having a user of that exact name is taken.
            var client = EntityStore.Query<BasicApiClient>().FirstOrDefault(c => c.Users.Any(u => u.UserName == userName));

            if (client == null)
                return null;

            // This is the same name match as in the query, so the user is always found in this
            // client.
            var user = client.Users.First(u => u.UserName == userName);

            // A wrong password counts towards the lock-out.
            if (!PasswordValidator.Current.CheckPassword(password, user.GetPasswordHash(), user.GetSalt()))
            {
                user.OnLoginFailed();
                return null;
            }

            // Reached only after the password matched.
            user.OnLoginSuccess();

            return new AuthenticationInformation() { Client = client, User = user };
        }
    }
}
