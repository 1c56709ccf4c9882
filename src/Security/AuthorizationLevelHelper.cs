namespace CALRIBEX.TELRARA.Security
{
    public static class AuthorizationLevelHelper
    {
        /// <summary>
        /// The union of both levels.
        /// </summary>
        public static AuthorizationLevel Merge(AuthorizationLevel level1, AuthorizationLevel level2)
        {
            return level1 | level2;
        }

        /// <summary>
        /// True when at least one level from Select to Execute is allowed and not denied. None
        /// (0x1) grants nothing.
        /// </summary>
        public static bool IsAuthorized(AuthorizationLevel allowed, AuthorizationLevel denied)
        {
            return (allowed & ~denied & AuthorizationLevel.FullControl) != AuthorizationLevel.Undefined;
        }
    }
}
