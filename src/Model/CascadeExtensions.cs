namespace CALRIBEX.TELRARA.Model
{
    internal static class CascadeExtensions
    {
        /// <summary>
        /// True only when every bit of flag is set on sender; a zero flag always returns true.
        /// </summary>
        public static bool IsSet(this Cascade sender, Cascade flag)
        {
            return (sender & flag) == flag;
        }  
    }
}
