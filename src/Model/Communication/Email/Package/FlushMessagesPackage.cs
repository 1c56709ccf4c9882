using CALRIBEX.TELRARA.Model.StateSynchronizer;
using CALRIBEX.TELRARA.Workflow;
using MailMessage = CALRIBEX.TELRARA.Model.Communication.Email.MailMessage;

namespace CALRIBEX.TELRARA.Model.Communication.Email.Package
{
    public class FlushMessagesPackage : IPackage, IStateSynchronizer
    {
        /// <summary>
        /// Holds no state; each Apply makes the same static MailMessage.Flush call.
        /// </summary>
        public void Apply()
        {
            MailMessage.Flush();
        }
    }
}
