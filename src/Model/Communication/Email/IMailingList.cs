/*
 * A mailing list yields its recipients as IMailable items, and each of them supplies its own
 * addresses.
 */
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.Communication.Email
{
    public interface IMailingList
    {
        IEnumerable<IMailable> GetReceipients();
    }
}
