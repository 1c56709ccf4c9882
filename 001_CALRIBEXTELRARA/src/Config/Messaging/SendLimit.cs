using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model.Communication.Email;

namespace CALRIBEX.TELRARA.Config.Messaging
{
    /// <summary>
    /// Per recipient domain: at most Limit messages per flush, and a flush for that domain only
    /// when Interval minutes have passed since its last send. A domain without an entry has no limit.
    /// </summary>
    public class SendLimit
    {
        public SendLimit()
        {
            Domains = new List<DomainSendLimit>();
        }

        public List<DomainSendLimit> Domains { get; set; }

        private DomainSendLimit Find(string domain)
        {
            return Domains.FirstOrDefault(d => string.Equals(d.Domain, domain, StringComparison.OrdinalIgnoreCase));
        }

        public bool IsReadyForSend(string emailAddress)
        {
            var entry = Find(MailService.GetDomain(emailAddress));
            return entry == null || entry.LastSendDate.AddMinutes(entry.Interval) <= DateTime.Now;
        }

        public int GetSendLimit(string emailAddress)
        {
            var entry = Find(MailService.GetDomain(emailAddress));
            return entry == null ? 0 : entry.Limit;
        }

        public void UpdateLastSendDate(DateTime date, string domain)
        {
            var entry = Find(domain);
            if (entry != null) entry.LastSendDate = date;
        }
    }

    public class DomainSendLimit
    {
        public string Domain { get; set; }

        public int Limit { get; set; }

        /// <summary>
        /// Minutes between two sends to the domain.
        /// </summary>
        public int Interval { get; set; }

        public DateTime LastSendDate { get; set; }
    }
}
