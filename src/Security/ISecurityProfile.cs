/*
 * Security profile that answers allowed, denied and authorized checks for AuthorizationLevel
 * values, optionally scoped to a Path, and for named features.
 */
using System;

namespace CALRIBEX.TELRARA.Security
{
    public interface ISecurityProfile
    {
        bool IsDenied(AuthorizationLevel level);
        bool IsDenied(Path path, AuthorizationLevel level);
        bool IsAllowed(AuthorizationLevel level);
        bool IsAllowed(Path path, AuthorizationLevel level);

        /// <summary>
        /// Each check has a level-only form and a Path form, and IsAuthorized also has a path-only
        /// form and a form with no arguments.
        /// </summary>
        bool IsAuthorized();
        bool IsAuthorized(AuthorizationLevel level);
        bool IsAuthorized(Path path);
        bool IsAuthorized(Path path, AuthorizationLevel level);

        bool IsFeatureAuthorized(String name);
        bool IsFeatureAllowed(String name);
        bool IsFeatureDenied(String name);
    }
}
