/*
 * Produces a new password string.
 */
using System;

namespace CALRIBEX.TELRARA.Security
{
    public interface IPasswordGenerator
    {
        String GenerateNewPassword();
    }
}
