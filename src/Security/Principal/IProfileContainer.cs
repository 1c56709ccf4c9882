/*
 * Declares the contract for a user account, covering identity, password material, login state and
 * password changes, plus a profile container that the user contract inherits so profile membership
 * can be queried by name.
 */
using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CALRIBEX.TELRARA.Security.Principal
{
    [ModelContextImport()]
    public interface IUser : IEntity, INavigatable, IProfileContainer
    {        
        String UserName { get; }
        String EmailAddress { get; }
        CultureInfo Language { get; }
        String HomeDirectory { get; }


        /// <summary>
        /// Hash and salt come separately; pass both, with the plaintext, to
        /// IPasswordValidator.CheckPassword.
        /// </summary>
        String GetPasswordHash();
        String GetSalt();

        bool IsAllowedLogin();
        void OnLoginFailed();
        void OnLoginSuccess();
        bool IsExpired();
        /// <summary>
        /// The second argument states whether the new password should be validated.
        /// </summary>
        void ChangePassword(String password, bool validatePassword);
        void Reset();
    }


    public interface IProfileContainer
    {
        IEnumerable<String> GetProfiles();
        /// <summary>
        /// Checks a single profile by name, while GetProfiles returns every name.
        /// </summary>
        bool HasProfile(String name);
    }
}
