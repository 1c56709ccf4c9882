#region Using Directives

using System;
using System.Web;
using System.Runtime.Serialization.Json;

using CALRIBEX.TELRARA.API;

#endregion

namespace CALRIBEX.TELRARA
{
    /// <summary>
    /// Caching does nothing: IsSet is always false, Get always null, and Set discards its input.
    /// </summary>
    public class OutputCache
    {
        public bool IsSet(IAPIContext context)
        {
            return false;
        }

        public void Set(string path, IValueContainer values, Object instance)
        {
        }

        public object Get(IAPIContext context)
        {
            return null;
        }
    }
}
