using System;
using CALRIBEX.TELRARA.Template;
using CALRIBEX.TELRARA.Resources;

namespace CALRIBEX.TELRARA.Model.Communication.Email {
	/// <summary>
	/// Stores mail as entities with a send date instead of sending at once.
	/// </summary>
	public static class MailQueue {
		/// <summary>
		/// Queues the mail message, it will be sent when all
		/// circumstances are set.
		/// </summary>
		public static void QueueFileTemplate(string from, string to, string templateName, object instance) {
			QueueFileTemplate(from, to, templateName, instance, DateTime.Now, null, new TemplateTag[0]);
		}

		/// <summary>
		/// Queues the mail message, it will be sent when all
		/// circumstances are set.
		/// </summary>
		public static void QueueFileTemplate(string from, string to, string templateName, object instance, params TemplateTag[] extraValues) {
			QueueFileTemplate(from, to, templateName, instance, DateTime.Now, null, extraValues);
		}


		/// <summary>
		/// Queues the mail message based on a predefined template, it will be sent when all
		/// circumstances are set.
		/// </summary>
		public static void QueueFileTemplate(string from, string to, string templateName, object instance, DateTime sendDate) {
			QueueFileTemplate(from, to, templateName, instance, sendDate, null, new TemplateTag[0]);
		}

		/// <summary>
		/// Queues the mail message based on a predefined template, it will be sent when all
		/// circumstances are set.
		/// </summary>
		public static void QueueFileTemplate(string from, string to, string templateName, object instance, DateTime sendDate, IEntity attachmentReference, params TemplateTag[] extraValues) {
			
			// Subject and body are expanded now with <% %> markers, so the queued text is fixed
			// when queued.
			var tpl = HtmlTemplate.Load(templateName);

			var subject = TemplateParser.Parse(tpl.Subject, instance, "<%", "%>", extraValues);
			var body = TemplateParser.Parse(tpl.Body, instance, "<%", "%>", extraValues);
			Queue(from, to, subject, body, sendDate, attachmentReference);
		}

		public static void Queue(string from, string to, string subject, string body) {
			Queue(from, to, subject, body, DateTime.Now, null);
		}


		public static void Queue(string from, string to, string subject, string body, DateTime sendDate) {
			Queue(from, to, subject, body, sendDate, null);
		}

		/// <summary>
		/// An empty recipient throws before anything is saved; a null sender is stored as is.
		/// </summary>
		public static void Queue(string from, string to, string subject, string body, DateTime sendDate, IEntity attachmentReference) {
			if (string.IsNullOrEmpty(to))
				throw new InvalidOperationException(ExceptionMessage.ReceiverAddressNotSupplied);
			var email = new MailMessage {Subject = subject, Body = body, SendDateTime = sendDate,FromAddress = from,To = to,AttachmentReference = attachmentReference} ;
			EntityHelper.SaveEager(email);
		}
	}
}
