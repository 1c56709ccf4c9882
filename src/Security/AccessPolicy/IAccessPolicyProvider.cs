/*
 * Resolves the access policy for a user's profile container, sets a security profile for a content
 * pointer, and returns the permission context.
 */
using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.Security.Client;
using CALRIBEX.TELRARA.Security.Principal;

namespace CALRIBEX.TELRARA.Security.AccessPolicy
{
    public interface IAccessPolicyProvider
    {
        IAccessPolicy GetPolicy(IProfileContainer user);

        void SetClaimProfile(IContentPointer pointer, ISecurityProfile profile);

        IPermissionContext GetPermissionContext();        
    }
}
