/*
 * Anything that can receive mail: a navigable entity that yields zero or more System.Net.Mail
 * addresses.
 */
using System.Collections.Generic;
using System.Net.Mail;

namespace CALRIBEX.TELRARA.Model.Communication.Email
{
    public interface IMailable :IEntity, INavigatable
    {
        IEnumerable<MailAddress> GetEmailAddresses();
    }
}
