using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Serialization.vCard;
using CALRIBEX.TELRARA.Template;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

namespace CALRIBEX.TELRARA.Model.Communication.Email {
	/// <summary>
	/// This static class provides extension methods for the <see cref="IMailable"/> interface.
	/// </summary>
	[VirtualEntity]
	public static class MailableExtensions {

		/// <summary>
		/// This method returns all messages send to this mailable instance.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <returns></returns>
		[Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](3,3)")]
		[VirtualRelatedCollection]
		public static IQueryable<MailMessage> GetMessages(this IMailable owner) {
			if(owner == null)
				return null;

			// Null owner or null address list gives null rather than an empty query.
			var addrs = owner.GetEmailAddresses();
			if(addrs == null)
				return null;
			var mailAddresses = addrs.Select(i => i.Address).ToList();
			// Matches stored messages by exact recipient string.
			return EntityStore.Query<MailMessage>().Where(i => mailAddresses.Contains(i.To));
		}

		/// <summary>
		/// Sends an email to this contact.
		/// </summary>
		[VirtualModelMethod(ExecuteLabel = "Verzenden", InvokedMessage = "Bericht verzonden")]
		[Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](8,22)")]
		public static void SendMail(this IMailable owner,DateTime? sendDate, [Required] string subject, [PropertyContext("HtmlTemplate")][Required] string body) {
			// Sending to no addresses counts as failure and throws.
			if (DoSendMail(owner, sendDate, subject, body) == 0) {
				throw new ModelException("Mail niet verzonden, geen emailadres beschikbaar.");
			}
		}

		private static int DoSendMail(IMailable owner, DateTime? sendDate, string subject, string body) {
			var sendCount = 0;
			var addrs = owner.GetEmailAddresses();
			if (addrs == null) {
				return sendCount;
			}

			foreach (var address in addrs) {
				// The body is parsed again inside each iteration, so text produced for the first
				// address becomes input for the next.
				body = TemplateParser.Parse(body, owner, "<var>", "</var>");
				// Without a send date the mail is queued for now.
				if (sendDate.HasValue) {
					MailQueue.Queue(null, address.Address, subject, body, sendDate.Value);
				}
				else {
					MailQueue.Queue(null, address.Address, subject, body);
				}
				sendCount++;
			}
			return sendCount;
		}

		/// <summary>
		/// Sends an email to this contact.
		/// </summary>
		[VirtualModelMethod(ExecuteLabel = "Verzenden", InvokedMessage = "Berichten verzonden")]
		[Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](8,22)")]
		public static void SendMails(this IQueryable<IMailable> owner, DateTime? sendDate, [Required] string subject, [PropertyContext("HtmlTemplate")][Required]string body) {
			// Throws only when no recipient got mail; mailables without addresses are skipped
			// silently.
			var sendCount = 0;
			foreach (var mailable in owner) {
				var count = DoSendMail(mailable, sendDate, subject, body);
				sendCount += count;
			}

			if (sendCount == 0) {
				throw new ModelException("Geen berichten verstuurd, er zijn geen ontvangers beschikbaar.");
			}
		}
	}

	}
