using System;
using System.Net.Mail;
using CALRIBEX.TELRARA.Template;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Resources;

namespace CALRIBEX.TELRARA.Model.Communication.Email {
	/// <summary>
	/// This static class contains mail sending services.
	/// </summary>
	public static class MailService {
		internal static string GetDomain(string emailAddress) {
			if (!string.IsNullOrEmpty(emailAddress)) {
				string[] parts = emailAddress.Split('@');
				if (parts.Length > 1) {
					return parts[1];
				}
			}

			return null;
		}


		/// <summary>
		/// Sends an email with the specified <paramref name="subject"/> and <paramref name="body"/>.
		/// </summary>
		/// <param name="to">The receipient email address.</param>
		/// <param name="subject">The email subject.</param>
		/// <param name="body">The email body.</param>
		public static void Send(string to, string subject, string body) {
			Send(null, to, subject, body);
		}

		/// <summary>
		/// Sends an email with the specified <paramref name="subject"/> and <paramref name="body"/>.
		/// </summary>
		/// <param name="from">The sender email address.</param>
		/// <param name="to">The receipient email address.</param>
		/// <param name="subject">The email subject.</param>
		/// <param name="body">The email body.</param>
		public static void Send(string from, string to, string subject, string body) {
			var message = new System.Net.Mail.MailMessage();
			// A null or empty sender is left unset so Send(MailMessage) applies the default.
			if (!string.IsNullOrEmpty(@from)) {
				message.From = new MailAddress(@from);
			}
			message.To.Add(new MailAddress(to));
			message.Subject = subject;
			message.Body = body;
			Send(message);
		}

		/// <summary>
		/// This method provides a central facility for sending mail messages from within
		/// the Application.
		/// </summary>
		/// <param name="message">The message to send.</param>
		public static void Send(System.Net.Mail.MailMessage message) {
			
			// Sender order: the message's own From, then the configured From, then the built-in
			// no-reply address.
			if(message.From == null) { //From field is not set
				if (string.IsNullOrEmpty(Application.Configuration.MailServer.From)) {
					//Apply default settings
					message.From = new MailAddress("no-reply@mailer.example");
				}
				else {
					//Apply web.config settings
					message.From = new MailAddress(Application.Configuration.MailServer.From);
				}
			}

			Logging.TraceDebug(typeof(MailService),TraceMessage.ConnectingtoSMTPHost,Application.Configuration.MailServer.Host,Application.Configuration.MailServer.Port);
			// The client is disposed after every message, so each send opens its own connection.
			using (var client = Application.Configuration.MailServer.GetMailClient()) {
				client.Send(message);
			}
		}
		/// <summary>
		/// Determines if it is possible to send a templated email with the specified <paramref name="templatePath"/>.
		/// </summary>
		/// <param name="templatePath">The templatePath.</param>
		/// <returns></returns>
		public static bool CanSendTemplate(string templatePath) {
			return HtmlTemplate.Exists(templatePath);
		}

		/// <summary>
		/// This method sends a mail to <paramref name="to"/> based on a predefined template, and optional set of extra values.
		/// </summary>
		/// <param name="templatePath">The templatePath.</param>
		/// <param name="to">The recipient.</param>
		/// <param name="extraValues">The extra values.</param>
		public static void SendTemplate(string templatePath, string to, params TemplateTag[] extraValues) {
			SendTemplate(templatePath, null, null, to, null, extraValues);
		}
		/// <summary>
		/// This method sends a mail to <paramref name="to" /> based on a predefined template, and optional set of extra values.
		/// </summary>
		/// <param name="templatePath">The templatePath.</param>
		/// <param name="to">The recipient.</param>
		/// <param name="instance">The context instance.</param>
		/// <param name="extraValues">The extra values.</param>
		public static void SendTemplate(string templatePath, string to, object instance, params TemplateTag[] extraValues) {
			SendTemplate(templatePath,null, null, to, instance, extraValues);
		}

		/// <summary>
		/// This method sends a mail to <paramref name="to" /> based on a predefined template, and optional set of extra values.
		/// </summary>
		/// <param name="templatePath">The templatePath.</param>
		/// <param name="from">The sender email address.</param>
		/// <param name="to">The recipient.</param>
		/// <param name="instance">The context instance.</param>
		/// <param name="extraValues">The extra values.</param>
		public static void SendTemplate(string templatePath, string from, string to, object instance, params TemplateTag[] extraValues) {
			SendTemplate(templatePath, from, null, to, instance, extraValues);
		}

		/// <summary>
		/// This method sends a mail to <paramref name="to" /> based on a predefined template, and optional set of extra values.
		/// </summary>
		/// <param name="templatePath">The templatePath.</param>
		/// <param name="from">The sender email address.</param>
		/// <param name="replyTo">The replypath.</param>
		/// <param name="to">The recipient.</param>
		/// <param name="instance">The context instance.</param>
		/// <param name="extraValues">The extra values.</param>
		public static void SendTemplate(string templatePath, string @from, string replyTo, string to, object instance, params TemplateTag[] extraValues) {
			//Parse the template
			HtmlTemplate tpl = HtmlTemplate.Parse(templatePath, instance, extraValues);
			// A template that fails to parse sends nothing, without any error.
			if (tpl != null) {
				System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage();
				mail.IsBodyHtml = true;
				// Sender precedence: argument, then template From, then configured From; if all
				// are empty, the MailAddress constructor throws.
				if (string.IsNullOrEmpty(@from)) {
					@from = tpl.From;
				}
				if (string.IsNullOrEmpty(@from)) {
					@from = Application.Configuration.MailServer.From;
				}

				if (!string.IsNullOrEmpty(replyTo)) {
					mail.ReplyToList.Add(replyTo);
				}

				mail.From = new MailAddress(@from);
				mail.To.Add(to);
				mail.Subject = tpl.Subject;
				mail.Body = tpl.Body;
				MailService.Send(mail);
			}
		}
	}


}
