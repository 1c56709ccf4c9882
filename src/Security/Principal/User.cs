using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Communication.Email;
using CALRIBEX.TELRARA.Utility;

namespace CALRIBEX.TELRARA.Security.Principal
{
    /// <summary>
    /// An account that signs in with user name and password. Only the hash and salt of the
    /// password are stored; Profile names the access policies (comma separated).
    /// </summary>
    [PersistedEntity]
    public class User : StorableObject, IUser
    {
        /// <summary>
        /// Failed sign-ins in a row after which the account is locked out.
        /// </summary>
        private const int MaxFailedPasswordAttempts = 5;

        /// <summary>
        /// The folder that holds the users' home folders: "users" in the working directory.
        /// </summary>
        public static string HomeDirectoryLocation
        {
            get { return System.IO.Path.Combine(Application.Configuration.Environment.WorkingDirectory.FullName, "users"); }
        }

        /// <summary>
        /// The home folder a new user's home folder is copied from.
        /// </summary>
        public static string DefaultHomeDirectory
        {
            get { return System.IO.Path.Combine(HomeDirectoryLocation, "default"); }
        }

        [Required]
        [PersistedProperty(Unique = true)]
        [Searchable]
        public virtual string UserName { get; set; }

        [Required]
        [PersistedState]
        [Searchable]
        public virtual string EmailAddress { get; set; }

        [PersistedState]
        public virtual CultureInfo Language { get; set; }

        [PersistedState]
        public virtual string Profile { get; set; }

        [PersistedState]
        public virtual bool IsApproved { get; set; }

        [PersistedState]
        public virtual bool IsLockedOut { get; set; }

        /// <summary>
        /// True once the welcome message with the password has been sent.
        /// </summary>
        [PersistedState]
        public virtual bool IsNotified { get; set; }

        /// <summary>
        /// True when the password must be changed before the account may sign in again.
        /// </summary>
        [PersistedState]
        public virtual bool PasswordExpired { get; set; }

        [PersistedState]
        [DeniedPermissions(AuthorizationLevel.FullControl)]
        public virtual int FailedPasswordAttempts { get; set; }

        [PersistedState]
        [DeniedPermissions(AuthorizationLevel.FullControl)]
        public virtual string PasswordHash { get; set; }

        [PersistedState]
        [DeniedPermissions(AuthorizationLevel.FullControl)]
        public virtual string PasswordSalt { get; set; }

        public virtual string HomeDirectory
        {
            get { return System.IO.Path.Combine(HomeDirectoryLocation, UserName); }
        }

        public virtual string GetPasswordHash()
        {
            return PasswordHash;
        }

        public virtual string GetSalt()
        {
            return PasswordSalt;
        }

        public virtual IEnumerable<string> GetProfiles()
        {
            return (Profile ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(i => i.Trim());
        }

        public virtual bool HasProfile(string name)
        {
            return GetProfiles().Contains(name);
        }

        public virtual bool IsExpired()
        {
            return PasswordExpired;
        }

        public virtual bool IsAllowedLogin()
        {
            return IsApproved && !IsLockedOut && !IsExpired();
        }

        /// <summary>
        /// Counts the failure; the fifth failure in a row locks the account out. Written at once:
        /// the request that failed to sign in rolls its own unit of work back.
        /// </summary>
        public virtual void OnLoginFailed()
        {
            FailedPasswordAttempts++;

            if (FailedPasswordAttempts >= MaxFailedPasswordAttempts)
                IsLockedOut = true;

            EntityHelper.SaveEager(this);
        }

        public virtual void OnLoginSuccess()
        {
            if (FailedPasswordAttempts == 0)
                return;

            FailedPasswordAttempts = 0;
            EntityHelper.Save(this);
        }

        /// <summary>
        /// Stores the hash of the new password. With validatePassword, a password shorter than 8
        /// characters is refused.
        /// </summary>
        public virtual void ChangePassword(string password, bool validatePassword)
        {
            if (validatePassword && (password ?? string.Empty).Length < 8)
                throw new PasswordNotStrongException(new[] { new PasswordIssue() { Name = "Length", Description = "The password needs at least 8 characters." } });

            var hashed = PasswordValidator.Current.HashPassword(password);

            PasswordHash = hashed.PasswordHash;
            PasswordSalt = hashed.Salt;
            PasswordExpired = false;
        }

        /// <summary>
        /// Gives the account a new password, lifts a lock-out and mails the password.
        /// </summary>
        [ModelMethod]
        public virtual void Reset()
        {
            IsLockedOut = false;
            FailedPasswordAttempts = 0;

            SendPassword();
        }

        /// <summary>
        /// Mails the welcome message with a new password.
        /// </summary>
        [ModelMethod]
        public virtual void ResendWelcomeMessage()
        {
            SendPassword();
        }

        /// <summary>
        /// Copies the default home folder into this user's home folder.
        /// </summary>
        [ModelMethod]
        public virtual void CreateHomeFolder()
        {
            CopyDirectory(new DirectoryInfo(DefaultHomeDirectory), HomeDirectory);
        }

        private void SendPassword()
        {
            string password = KeyGenerator.GenerateKey().Substring(0, 12);

            ChangePassword(password, false);
            IsNotified = true;
            EntityHelper.Save(this);

            MailService.Send(EmailAddress, "Welcome", string.Format("User name: {0}\r\nPassword: {1}", UserName, password));
        }

        private static void CopyDirectory(DirectoryInfo source, string destination)
        {
            Directory.CreateDirectory(destination);

            foreach (var file in source.GetFiles())
                file.CopyTo(System.IO.Path.Combine(destination, file.Name), true);

            foreach (var directory in source.GetDirectories())
                CopyDirectory(directory, System.IO.Path.Combine(destination, directory.Name));
        }
    }
}
