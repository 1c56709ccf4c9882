using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;
using System.Text.RegularExpressions;
using CALRIBEX.TELRARA.Config.Messaging;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.FileStore;
using CALRIBEX.TELRARA.Resources;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Template;

namespace CALRIBEX.TELRARA.Model.Communication.Email
{
	/// <summary>
	/// Represents a Outbox MailMessage object
	/// </summary>
	[PersistedEntity]
    [ModuleItem("Communication")]
    [DeniedPermissions(AuthorizationLevel.Mutate)]
    [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](3,3)")]
    public class MailMessage : StorableObject, IAttachmentStore
	{
        /// <summary>
        /// Gets or sets a value indicating whether [send attachments as link].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [send attachments as link]; otherwise, <c>false</c>.
        /// </value>
        [PersistedState]
        public virtual Boolean SendAttachmentsAsLink { get; set; }

        /// <summary>
        /// Flushes this instance.
        /// </summary>
        public static void Flush()
        {
            Logging.TraceInformation(typeof(MailMessage), TraceMessage.SendingMessagesInOutbox);
            Int32 sendAttempts = 0;
            Int32 sent = 0;
            // Counts how many messages each recipient domain has been sent in this run, so the
            // per-domain send limit is applied within a single flush.
            Dictionary<String, Int32> limitTracker = new Dictionary<String, Int32>();
            // Only queued messages whose send time has passed are picked up, oldest first, so
            // earlier messages take a domain's limited slots before later ones.
            var messages = from i in EntityStore.Query<MailMessage>()
                           where i.SendDateTime < DateTime.Now && i.State == MailMessageState.Queued
                           orderby i.SendDateTime
                           select i;
            // The messaging settings are loaded once and saved at the end, so the last-send dates
            // written below persist together with the rest of the configuration.
            Messaging mailSettings = CALRIBEX.TELRARA.Config.Configuration.Load<Messaging>();

            foreach (MailMessage message in messages)
            {
                String domain = MailService.GetDomain(message.To);
                if (!String.IsNullOrEmpty(domain))
                {
                    // A domain that is not ready yet is skipped entirely; its messages stay queued
                    // and are picked up by a later flush.
                    if (mailSettings.SendLimit.IsReadyForSend(message.To))
                    {
                        if (!limitTracker.ContainsKey(domain))
                        {
                            limitTracker.Add(domain, 0);
                        }
                        Int32 limit = mailSettings.SendLimit.GetSendLimit(message.To);
                        // A limit of zero or less means no cap for the domain. With a limit of 2,
                        // the first two due messages are sent and the third stays queued.
                        if (limit <= 0 || (limitTracker[domain] < limit))
                        {
                            message.Send();
                            sendAttempts++;
                            limitTracker[domain]++;
                        }                            
                    }            
                }
                else
                {
                    message.Send();
                    sendAttempts++;
                }
                if (message.State == MailMessageState.Sent) sent++;
            }
            foreach (KeyValuePair<String, Int32> entry in limitTracker)
            {
                // A domain can be tracked with a count of zero when its limit was already reached
                // before any send, so only domains that actually sent get a new last-send date.
                if (entry.Value > 0)
                {
                    mailSettings.SendLimit.UpdateLastSendDate(DateTime.Now, entry.Key);                    
                }
            }

            CALRIBEX.TELRARA.Config.Configuration.Save(mailSettings);

            // This counts every Send call, including attempts that ended in the Failed state,
            // because Send records failures and returns without throwing.
            if (sendAttempts == 0)
            {
                Logging.TraceInformation(typeof(MailMessage), TraceMessage.NoNewMessagesInOutbox);
            }
            else
            {
                Logging.TraceInformation(typeof(MailMessage), TraceMessage.SentAmountOfMessagesInOutbox, sent, sendAttempts);
            }
            Logging.TraceInformation(typeof(MailMessage), TraceMessage.FinishedSendingOutbox);
        }

		/// <summary>
		/// Gets or sets the body.
		/// </summary>
		/// <value>The body.</value>
		[PersistedProperty(Length = 10000)]
		[AvailablePermission(AuthorizationLevel.Select)]
        [PropertyContextAttribute("HtmlBasic")]
        public virtual String Body { get; set; }
		
		/// <summary>
		/// Gets or sets from address.
		/// </summary>
		/// <value>From address.</value>
        [DefaultOutput]
        [Searchable]
        [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](3,3)")]
		[AvailablePermission(AuthorizationLevel.Select)]
		[PersistedState]
		public virtual String FromAddress { get; set; }
		
		/// <summary>
		/// Gets or sets from name.
		/// </summary>
		/// <value>From name.</value>
        [AvailablePermission(AuthorizationLevel.Select)]
		[PersistedState]
		public virtual String FromName { get; set; }

		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		/// <value>The state.</value>
		[PersistedState]
        [DefaultOutput]
		[AvailablePermission(AuthorizationLevel.Select)]
		public virtual MailMessageState State { get; set; }		
		
		/// <summary>
		/// Gets or sets the attachments.
		/// </summary>
		/// <value>The attachments.</value>
        [DynamicEnumerator]
		[PersistedState]
        [AvailableAttachmentReference(AuthorizationLevel.Select, "Attachments")]
		[AvailablePermission(AuthorizationLevel.Select)]
        public virtual IEntity AttachmentReference { get; set; }

        /// <summary>
        /// Gets or sets the sent date.
        /// </summary>
        /// <value>The sent date time.</value>
        [PersistedState]
        [DefaultOutput]
        [PropertyContextAttribute("DateTime")]
        [AvailablePermission(AuthorizationLevel.Select)]
        public virtual DateTime? SentDateTime { get; set; }
		
		/// <summary>
		/// Gets or sets the send date.
		/// </summary>
		/// <value>The send date.</value>
		[PersistedState]
        [DefaultSortValue(Mode=OrderByMode.Descending)]
        [PropertyContextAttribute("DateTime")]
		[AvailablePermission(AuthorizationLevel.Select)]
		public virtual DateTime SendDateTime { get; set; }
		
		/// <summary>
		/// Gets or sets the status message.
		/// </summary>
		/// <value>The status message.</value>
		[PersistedProperty(Length=8000)]        
		[AvailablePermission(AuthorizationLevel.Select)]
        public virtual String StatusMessage { get; set; }
		
		/// <summary>
		/// Gets or sets the subject.
		/// </summary>
		/// <value>The subject.</value>
		[PersistedProperty(Length=10000)]
        [DefaultOutput]
        [Searchable]
		[AvailablePermission(AuthorizationLevel.Select)]
		public virtual String Subject { get; set; }		
		
		/// <summary>
		/// Gets or sets the send to address.
		/// </summary>
		/// <value>The send to address.</value>
        [DefaultOutput]
        [Searchable]
		[PersistedState]
        [Required]
		[AvailablePermission(AuthorizationLevel.Select)]
        [PropertyContextAttribute("Email")]
        [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](3,3)")]
		public virtual String To { get; set; }

        /// <summary>
        /// Gets or sets the name of to.
        /// </summary>
        /// <value>The name of to.</value>
        [PersistedState]
        public virtual String ToName { get; set; }

        /// <summary>
        /// Validates the insert.
        /// </summary>
        /// <param name="context">The context.</param>
        protected override void ValidateInsert(ValidationContext context)
        {
            if (String.IsNullOrEmpty(To))
            {
                context.Add("To", "To is required");
            }
        }

        /// <summary>
        /// Sends this instance.
        /// </summary>
        private void Send()
        {
            System.Net.Mail.MailMessage smtpMessage = null;
            try
            {
                this.TraceInformation(TraceMessage.SendingEmailTo, Subject, To);                
                
                smtpMessage = new System.Net.Mail.MailMessage();
                
                // The configured server address is the default sender, and a stored FromAddress
                // overrides it.
                smtpMessage.From = new MailAddress(Application.Configuration.MailServer.From);
                
                if (!String.IsNullOrEmpty(FromAddress))
	            {
                    smtpMessage.From = new MailAddress(FromAddress, FromName);
	            }
                
                smtpMessage.To.Add(To);
                smtpMessage.Subject = Subject;
                smtpMessage.IsBodyHtml = true;
                String messageText = Body;
                // A null body is treated as empty, so the link table can still be built and the
                // Contains check below does not throw.
                if (messageText == null)
                {
                    messageText = String.Empty;
                }

                List<FileInformation> attachments = new List<FileInformation>();

                if (AttachmentReference != null)
                {
                    foreach (FileInformation attachment in EntityHelper.GetAllAttachmentInfo(AttachmentReference))
                    {
                        // Attachments whose file is missing from the store are dropped without
                        // notice rather than failing the whole message.
                        if (FileStore.FileStore.Exists(attachment.FileLocation))
                        {
                            attachments.Add(attachment);
                        }
                    }
                }

                // Links are used only when there is at least one existing file. Otherwise the
                // files are attached, and if there are none the body is sent as it is.
                if (SendAttachmentsAsLink && attachments.Count > 0)
                {
                    StringBuilder tableBuilder = new StringBuilder();
                    
                    tableBuilder.AppendLine("<p>");

                    tableBuilder.AppendLine("<table style=\"width:100%;\">");
                    tableBuilder.AppendLine("<tr>");
                    tableBuilder.AppendLine("<th>Bestand</th>");
                    tableBuilder.AppendLine("<th>Grootte</th>");
                    tableBuilder.AppendLine("</tr>");
                    
                    foreach (FileInformation attachment in attachments)
                    {
                        tableBuilder.AppendLine("<tr>");
                        tableBuilder.AppendFormat("<td><a href=\"{0}\">{1}</a></td>", attachment.Url, attachment.FileName);
                        tableBuilder.AppendLine();
                        tableBuilder.AppendFormat("<td>{0}</td>", TextFormatter.FormatByteSize(attachment.FileSize));
                        tableBuilder.AppendLine();
                        tableBuilder.AppendLine("</tr>");
                    }

                    tableBuilder.AppendLine("</table>");
                    tableBuilder.AppendLine("</p>");

                    String attachmentsMessage;

                    // In a full HTML document, the table goes just before the closing body tag so
                    // that it still falls inside the document. A fragment is wrapped in a div with
                    // the table after the text.
                    if (messageText.Contains("</body>"))
                    {
                        attachmentsMessage = messageText.Replace("</body>", String.Format("{0}</body>", tableBuilder.ToString()));
                    }
                    else
                    {
                        attachmentsMessage = String.Format("<div>{0}{1}</div>", messageText, tableBuilder.ToString());
                    }

                    smtpMessage.Body = attachmentsMessage;
                }
                else
                {
                    foreach (FileInformation attachment in attachments)
                    {
                        Attachment mailAttachment = new Attachment(CALRIBEX.TELRARA.Model.FileStore.FileStore.ReadFromStream(attachment.FileLocation), new ContentType(attachment.MimeType));
                        mailAttachment.ContentDisposition.FileName = attachment.FileName;
                        smtpMessage.Attachments.Add(mailAttachment);
                    }

                    smtpMessage.Body = messageText;
                }

                // Replies go to the mailing's own sender even though the envelope From may be the
                // server default.
                if (!String.IsNullOrEmpty(FromAddress))
                {
                    smtpMessage.ReplyToList.Add(FromAddress);
                }

                Logging.TraceDebug(typeof(MailMessage), TraceMessage.SendingEmail, smtpMessage.Subject, smtpMessage.Attachments.Count, To);
                MailService.Send(smtpMessage);

                this.TraceInformation(TraceMessage.SendingEmailToSuccess, Subject, To);
                // The message is marked Sent and saved only after MailService.Send returns, so an
                // exception from the send leaves it Failed instead.
                SentDateTime = DateTime.Now;
                State = MailMessageState.Sent;
                this.Save();
            }
            catch (Exception ex)
            {
                this.TraceInformation(TraceMessage.SendingEmailToFailed, Subject, To);
                this.TraceError(ex);
                State = MailMessageState.Failed;
                StatusMessage = ex.Message;
                this.Save();
            }
            finally
            {
                if (smtpMessage != null)
                {
                    smtpMessage.Dispose();
                }
            }    
        }
	
        /// <summary>
        /// Strips the HTML.
        /// </summary>
        /// <param name="HTMLText">The HTML text.</param>
        /// <returns></returns>
        private String StripHTML(String HTMLText)
        {
            if (String.IsNullOrEmpty(HTMLText))
            {
                return String.Empty;
            }
            Regex reg = new Regex("<[^>]+>", RegexOptions.IgnoreCase);
            return reg.Replace(HTMLText, "");
        }

		/// <summary>
		/// Return a string representation of this instance
		/// </summary>
		/// <returns></returns>
		public override String ToString()
		{
			return String.Format("{0} > {1}", Subject, To);
		}
	}
	
}
