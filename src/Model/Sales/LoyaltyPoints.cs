using System.Linq;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.Sales
{
    /// <summary>
    /// Balance of loyalty points; Available is derived as Received minus Spent and is not stored.
    /// </summary>
    public class LoyaltyPoints
    {
        [AvailablePermission(AuthorizationLevel.Select)]
        [PersistedState]
        public virtual decimal Received { get; set; }

        [AvailablePermission(AuthorizationLevel.Select)]
        [PersistedState]
        public virtual decimal Spent { get; set; }

        public virtual decimal Available
        {
            get
            {
                return Received - Spent;
            }
        }
        
        public virtual void Add(decimal value)
        {
            Received += value;
        }

        /// <summary>
        /// Clamps Received at zero, but Spent is untouched, so Available can still go negative.
        /// </summary>
        public virtual void Remove(decimal value)
        {
            Received -= value;
            if (Received < 0)
            {
                Received = 0;
            }
        }
    }
}
