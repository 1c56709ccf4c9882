using System;

namespace CALRIBEX.TELRARA.Security.AccessPolicy
{
    /// <summary>
    /// Flags, so both modes combine as 3.
    /// </summary>
    [Flags]
    public enum AccessPolicyAccessMode
    {
        UIAccess = 1,
        APIAccess = 2,
    }
}
