using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CALRIBEX.TELRARA.Config.Attribute;

namespace CALRIBEX.TELRARA.Config.Messaging
{
    /// <summary>
    /// The messaging settings: per-domain send limits and the last send date of each domain, saved
    /// by the outbox flush (MailMessage.Flush).
    /// </summary>
    [ConfigurationRoot("messaging")]
    [XmlRoot("messaging")]
    public class Messaging
    {
        [XmlElement("sendLimit")]
        public SendLimit SendLimit { get; set; } = new SendLimit();
    }

    /// <summary>
    /// A domain without an entry has no limit and is always ready.
    /// </summary>
    public class SendLimit
    {
        [XmlElement("domain")]
        public List<DomainSendLimit> Domains { get; set; } = new List<DomainSendLimit>();

        /// <summary>
        /// Ready when the domain's interval has passed since its last send.
        /// </summary>
        public bool IsReadyForSend(string to)
        {
            var domain = Find(Model.Communication.Email.MailService.GetDomain(to));
            return domain == null || domain.LastSendDate == null || DateTime.Now >= domain.LastSendDate.Value.AddMinutes(domain.Interval);
        }

        /// <summary>
        /// The number of messages the domain takes per flush; 0 or less means no limit.
        /// </summary>
        public int GetSendLimit(string to)
        {
            var domain = Find(Model.Communication.Email.MailService.GetDomain(to));
            return domain == null ? 0 : domain.Limit;
        }

        public void UpdateLastSendDate(DateTime date, string domainName)
        {
            var domain = Find(domainName);
            if (domain != null) domain.LastSendDate = date;
        }

        private DomainSendLimit Find(string domainName)
        {
            return Domains.Find(d => String.Equals(d.Name, domainName, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class DomainSendLimit
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("limit")]
        public int Limit { get; set; }

        /// <summary>
        /// Minutes between two flushes that send to the domain.
        /// </summary>
        [XmlAttribute("interval")]
        public int Interval { get; set; }

        [XmlElement("lastSendDate")]
        public DateTime? LastSendDate { get; set; }
    }
}
