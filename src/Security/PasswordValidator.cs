using System;
using System.Web;
using System.Web.Configuration;
using CALRIBEX.TELRARA.Resources;

namespace CALRIBEX.TELRARA.Security
{
    public abstract class PasswordValidator : CALRIBEX.TELRARA.Security.IPasswordValidator
    {
        //constructor
        protected PasswordValidator()
		{

        }

        /// <summary>
        /// Created on the first read of Current and then kept for the process.
        /// </summary>
        private static IPasswordValidator _current;

        public abstract bool CheckPassword(string plaintext, string hashed, string salt);

        public static IPasswordValidator Current
        {
            get
            {
                if (_current == null)
                {
                    // Without a configured type, HashPasswordValidator is used. A configured type
                    // needs a public parameterless constructor and must implement
                    // IPasswordValidator, or this line throws.
                    _current = (IPasswordValidator)Activator.CreateInstance(Application.Configuration.Security.PasswordValidatorType ?? typeof(HashPasswordValidator));
                }

                return _current;
            }
        }

        public abstract Password HashPassword(string plainText);
    }

    public class Password
    {
        public string PasswordHash { get; set; }
        public string Salt { get; set; }
    }
}
