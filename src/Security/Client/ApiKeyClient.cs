using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Utility;
using System.Web;

namespace CALRIBEX.TELRARA.Security.Client
{
    [PersistedEntity]
    public class ApiKeyClient : Client
    {

        /// <summary>
        /// Replacing ClientKey invalidates the previous key for every app still using it, hence the
        /// confirmation prompt.
        /// </summary>
        [ModelMethod( ConfirmMessage = "Generating new keys makes the old keys unusable and could break existing apps. Are you sure you want to generate new keys?" )]
        public virtual void GenerateKey()
        {
            // The new key is saved at once, so the old key stops working as soon as this returns.
            ClientKey = KeyGenerator.GenerateKey();
            this.Save();
        }


        public override string IssuerName
        {
            get
            {
                return "apikey";
            }
        }


        public ApiKeyClient()
        {
        }


        /// <summary>
        /// Takes an existing key as given; no key is generated here.
        /// </summary>
        public ApiKeyClient( string apiKey )
        {
            this.ClientKey = apiKey;
        }

    }
}
