using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Security.Client;

namespace CALRIBEX.TELRARA.Security.KeyIssuer
{
    /// <summary>
    /// Issuer "apikey": the credentials are an ApiKeyClient's ClientKey.
    /// </summary>
    public class ApiKeyIssuer : IKeyIssuer
    {
        public AuthenticationInformation Authenticate(RawToken token)
        {
            string key = KeyIssuers.GetCredentials(token);

            // Missing or empty credentials end authentication without a store query.
            if (string.IsNullOrEmpty(key))
                return null;

            var client = EntityStore.Query<ApiKeyClient>().FirstOrDefault(i => i.ClientKey == key);

            if (client == null)
                return null;

            // Only Client is set, because an API key identifies no user.
            return new AuthenticationInformation() { Client = client };
        }
    }
}
