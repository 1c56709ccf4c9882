/*
 * Registers MailMessage, FlushMessagesPackage as both a package and a process with argument 60,
 * and the mailable extensions. MailingList and Planning both pull this module in.
 */
#region

using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Communication.Email;
using CALRIBEX.TELRARA.Model.Communication.Email.Package;

#endregion

namespace CALRIBEX.TELRARA.Module
{
    public class Messaging : Model.Module
    {
        protected override void Initialize()
        {
            RegisterType<MailMessage>();
            RegisterPackage<FlushMessagesPackage>();
            RegisterProcess<FlushMessagesPackage>(60);
            RegisterVirtualEntity(typeof(MailableExtensions));
        }
    }
}
