/*
 * Hashes a plain-text password into a Password, and checks a plain text against a stored hash and
 * salt.
 */
using System;

namespace CALRIBEX.TELRARA.Security
{
    public interface IPasswordValidator
    {
        bool CheckPassword(String plaintext, String hashed, String salt);
        
        Password HashPassword(String plainText);
    }
}
