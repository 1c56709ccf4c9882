using System;

namespace CALRIBEX.TELRARA.Security
{
    [Flags]
    public enum AuthorizationLevel
    {
        Undefined=0,
        None = 0x1,
        Select = 0x2,
        Insert = 0x4,
        Update = 0x8,
        Delete = 0x10,
        Mutate = Update | Insert | Delete,
        /// <summary>
        /// Writing a member's value, which happens on insert and on update.
        /// </summary>
        Write = Insert | Update,
        Query = 0x20,
        Execute = 0x40,
        /// <summary>
        /// FullControl is 0x7E: every bit from Select to Execute, but not None (0x1).
        /// </summary>
        FullControl = Select | Mutate | Query | Execute
    }
    
}
