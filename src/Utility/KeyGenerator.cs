using System;
using System.Security.Cryptography;

namespace CALRIBEX.TELRARA.Utility
{
    /// <summary>
    /// Makes random keys for API clients.
    /// </summary>
    public static class KeyGenerator
    {
        /// <summary>
        /// 32 random bytes from the system's cryptographic generator, as 64 hexadecimal characters.
        /// </summary>
        public static string GenerateKey()
        {
            byte[] bytes = new byte[32];

            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }

            return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
        }
    }
}
