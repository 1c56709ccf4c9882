using CALRIBEX.TELRARA.Serialization.vCard;
using System.IO;
using System.Net.Mail;

namespace CALRIBEX.TELRARA.Model.Communication.Email {
	/// <summary>
	/// This class provides a mail provider implementation for 
	/// the <see cref="MessagingProvider"/>.
	/// </summary>
	public class EmailMessagingProvider : MessagingProvider
	{
		/// <inheritdoc />
		public override void Send(string toAddress, string message)
		{
			// Text messages are queued for later delivery, not sent straight away.
			MailQueue.Queue("info@mailer.example", toAddress, "Message from LANVARO",
				message);
		}

		/// <inheritdoc />
		public override string ToString() {
			return "Email";
		}

		/// <inheritdoc />
		public override void Send(string toAddress, VCard vCard) {
			// The attachment name comes from FullName, e.g. "Jan Smit" gives "Jan Smit.vcf".
			var name = string.Format("{0}.vcf", vCard.FullName);

			var cardData = vCard.GetBytes();

			var body = string.Format("Your requested vcard from {0}", vCard.FullName);

			// Unlike text, vCards are sent at once through SMTP without the queue.
			MailService.Send(new System.Net.Mail.MailMessage("info@mailer.example", toAddress)
			                 {
				                 Subject = "Message from LANVARO",
				                 Body = body,
				                 IsBodyHtml = false,
				                 Attachments =
				                 {
					                 new Attachment(new MemoryStream(cardData), name)
				                 }
			                 });
		}

		/// <inheritdoc />
		public override bool IsConfigured {
			// Always reports configured, so the MessagingService guard never fires for this
			// provider.
			get { return true; }
		}
	}
}
