using System;
using System.Security.Cryptography;

namespace CALRIBEX.TELRARA.Security
{
    /// <summary>
    /// Stores passwords as a PBKDF2 (HMAC-SHA256) hash with a random salt per password; both are
    /// Base64 text.
    /// </summary>
    public class HashPasswordValidator : PasswordValidator
    {
        /// <summary>
        /// 16 bytes of salt and 32 bytes of hash give Base64 strings of 24 and 44 characters.
        /// </summary>
        private const int SaltSize = 16;
        private const int HashSize = 32;
        /// <summary>
        /// Stored hashes keep no parameters, so changing Iterations, HashSize or the algorithm
        /// makes every stored password fail.
        /// </summary>
        private const int Iterations = 10000;

        public override bool CheckPassword(string plaintext, string hashed, string salt)
        {
            if (plaintext == null || string.IsNullOrEmpty(hashed) || string.IsNullOrEmpty(salt))
                return false;

            // The stored salt must be valid Base64, or FromBase64String throws FormatException.
            return Hash(plaintext, Convert.FromBase64String(salt)) == hashed;
        }

        public override Password HashPassword(string plainText)
        {
            byte[] salt = new byte[SaltSize];

            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }

            return new Password() { PasswordHash = Hash(plainText, salt), Salt = Convert.ToBase64String(salt) };
        }

        private static string Hash(string plainText, byte[] salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(plainText, salt, Iterations, HashAlgorithmName.SHA256))
            {
                return Convert.ToBase64String(pbkdf2.GetBytes(HashSize));
            }
        }
    }
}
