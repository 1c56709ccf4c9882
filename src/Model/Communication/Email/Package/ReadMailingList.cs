using CALRIBEX.TELRARA.Model.StateSynchronizer;
using CALRIBEX.TELRARA.Workflow;
using MailMessage = CALRIBEX.TELRARA.Model.Communication.Email.MailMessage;
using MailingList = CALRIBEX.TELRARA.Model.Communication.Email.MailingList;

namespace CALRIBEX.TELRARA.Model.Communication.Email.Package
{
    public class ReadMailingList : IPackage, IStateSynchronizer
    {
        /// <summary>
        /// Holds no state, so every instance does the same work: one static
        /// MailingList.CheckMessages call per Apply.
        /// </summary>
        public void Apply()
        {
            MailingList.CheckMessages();
        }
    }
}
