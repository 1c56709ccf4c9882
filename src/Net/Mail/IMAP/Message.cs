using System.Collections.Generic;
using System.Linq;
using MailKit;
using MimeKit;

namespace CALRIBEX.TELRARA.Net.Mail.IMAP
{
    /// <summary>
    /// A downloaded message.
    /// </summary>
    public class Message
    {
        private readonly MessageCollection _owner;

        /// <summary>
        /// Fields are copied out of the MimeMessage here; the MimeMessage itself is not kept by
        /// this object.
        /// </summary>
        internal Message(MessageCollection owner, UniqueId uniqueId, MimeMessage message)
        {
            _owner = owner;
            UniqueId = uniqueId;
            To = message.To.Mailboxes.ToList();
            // Only the first From mailbox is kept; null when the header names none.
            From = message.From.Mailboxes.FirstOrDefault();
            Subject = message.Subject;
            MessageId = message.MessageId;
            Body = new MessageBody(message.HtmlBody, message.TextBody);
            // Only MimePart attachments are kept, so attached messages are left out.
            Attachments = message.Attachments.OfType<MimePart>().Select(p => new Attachment(p)).ToArray();
        }

        internal UniqueId UniqueId { get; private set; }

        public IEnumerable<MailboxAddress> To { get; private set; }

        public MailboxAddress From { get; private set; }

        public string Subject { get; private set; }

        public string MessageId { get; private set; }

        public MessageBody Body { get; private set; }

        public Attachment[] Attachments { get; private set; }

        /// <summary>
        /// Deletes the message from the server.
        /// </summary>
        public void Remove()
        {
            // Removal goes through the collection that downloaded the message.
            _owner.Remove(this);
        }
    }
}
