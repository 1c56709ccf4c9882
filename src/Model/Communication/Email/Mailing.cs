using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Web;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Resources;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Template;

namespace CALRIBEX.TELRARA.Model.Communication.Email
{
    /// <summary>
    /// Child Entity Mailing.
    /// </summary>
    [PersistedEntity]
    [AvailablePermission(AuthorizationLevel.Select | AuthorizationLevel.Execute)]
    [AvailableAttachment(AuthorizationLevel.Select, "Attachments")]
    public class Mailing : StorableObject, IAttachmentStore
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is notified.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is notified; otherwise, <c>false</c>.
        /// </value>
        [PersistedState]
        public virtual Boolean IsNotified { get; set; }
        
        /// <summary>
        /// Gets or sets the E-mail text.
        /// </summary>
        /// <value>The E-mail text.</value>        
        [PersistedProperty(Length=8000)]
        [AvailablePermission(AuthorizationLevel.Select | AuthorizationLevel.Insert)]
        [PropertyContextAttribute("HtmlTemplate")]
        [Required]
        public virtual String Body { get; set; }

        /// <summary>
        /// Gets the decoded body.
        /// </summary>
        /// <value>The decoded body.</value>
        protected virtual String DecodedBody
        {
            get
            {
                // The stored body is HTML-encoded, so it is decoded before the template tags are
                // parsed or validated.
                return HttpUtility.HtmlDecode(Body);
            }
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        [ModelMethod(ConfirmMessage = "Weet u zeker dat u alle ingeplande berichten wilt annuleren?")]
        public virtual void Cancel()
        {
            // Only messages that are still queued are cancelled. Sent and failed messages keep
            // their recorded state.
            foreach (MailMessage item in Messages)
            {
                if (item.State == MailMessageState.Queued)
                {
                    item.State = MailMessageState.Cancelled;
                    item.Save();
                }
            }

            // The mailing state is set here but not saved, so the caller must save the mailing for
            // the change to persist.
            MailingState = MailingState.Cancelled;
        }
        
        /// <summary>
        /// Gets or sets the E-mail from.
        /// </summary>
        /// <value>The E-mail from.</value>
        [PersistedState]
        [AvailablePermission(AuthorizationLevel.Select)]
        [Searchable]
        public virtual String From { get; set; }

        /// <summary>
        /// Gets or sets the mailing list.
        /// </summary>
        /// <value>The mailing list.</value>
        [PersistedState]
        [RelatedProperty("Mailings")]
        [AvailablePermission(AuthorizationLevel.Select | AuthorizationLevel.Insert)]
        [DynamicEnumerator]
        [Required]
        [DefaultOutput()]
        public virtual MailingList MailingList { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        [PersistedState]
        [DefaultOutput]
        [AvailablePermission(AuthorizationLevel.Select)]
        public virtual MailingState MailingState { get; set; }

        /// <summary>
        /// Gets or sets the message ID.
        /// </summary>
        /// <value>The message ID.</value>
        [PersistedProperty(Length = 8000)]
        [AvailablePermission(AuthorizationLevel.Select)]
        public virtual String MessageID { get; set; }
        
        /// <summary>
        /// Sends the delivery report to the sender once no messages are queued anymore.
        /// </summary>
        public virtual void DoSendDeliveryReport()
        {
            // The report goes out only once, and only after no message is queued any more. Until
            // then the call returns without doing anything, so it is safe to call it repeatedly.
            if (IsNotified || Messages.Where(i => i.State == MailMessageState.Queued).Count() > 0)
            {
                return;
            }
            
            StringBuilder tableBuilder = new StringBuilder();

            tableBuilder.AppendLine("<table style=\"width:100%\">");
            tableBuilder.AppendLine("<tr>");
            tableBuilder.AppendLine("<th>Ontvanger</th>");
            tableBuilder.AppendLine("<th>Status</th>");
            tableBuilder.AppendLine("<th>Opmerkingen</th>");
            tableBuilder.AppendLine("</tr>");

            foreach (MailMessage item in Messages)
            {
                tableBuilder.AppendLine("<tr>");
                // Values go into the table as they are, without HTML encoding.
                tableBuilder.AppendFormat("<td>{0}</td>", item.ToName);
                tableBuilder.AppendLine();
                tableBuilder.AppendFormat("<td>{0}</td>", item.State);
                tableBuilder.AppendLine();
                if (String.IsNullOrEmpty(item.StatusMessage))
                {
                    tableBuilder.AppendLine("<td>Geen</td>");
                }
                else
                {
                    tableBuilder.AppendFormat("<td>{0}</td>", item.StatusMessage);
                    tableBuilder.AppendLine();
                }
                tableBuilder.AppendLine("</tr>");
            }

            tableBuilder.AppendLine("</table>");

            MailService.SendTemplate(
                "Mail\\MailingList\\MailingSent.html",
                From,
                new TemplateTag("Details", tableBuilder.ToString()),
                new TemplateTag("Count", Messages.Count().ToString()));

            // The flag is set only after SendTemplate returns, so if the report fails to send it
            // is tried again on the next call.
            IsNotified = true;
            this.Save();
        }

        /// <summary>
        /// Gets or sets a value indicating whether [send attachments as link].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [send attachments as link]; otherwise, <c>false</c>.
        /// </value>
        [PersistedState]
        public virtual Boolean SendAttachmentsAsLink { get; set; }

        /// <summary>
        /// Gets or sets the send delivery report indicator.
        /// </summary>
        /// <value><c>true</c> if [send delivery report]; otherwise, <c>false</c>.</value>
        [PersistedState]
        public virtual Boolean SendDeliveryReport { get; set; }

        /// <summary>
        /// Gets or sets the sent date time.
        /// </summary>
        /// <value>The sent date time.</value>
        [PersistedState]
        [AvailablePermission(AuthorizationLevel.Select)]
        [PropertyContextAttribute("DateTime")]
        [DefaultSortValue(Mode = OrderByMode.Descending)]
        [DefaultOutput]
        public virtual DateTime? SentDateTime { get; set; }

        /// <summary>
        /// Called when [creating].
        /// </summary>
        public override void OnCreating()
        {
            // Every recipient is validated before any message is queued, so an invalid template
            // queues nothing at all and only notifies the sender.
            if (ValidateTemplateText())
            {
                Logging.TraceInformation(typeof(MailingList), TraceMessage.NotifyingSenderOfQueue, Subject, MailingList.NextRunDate.HasValue ? MailingList.NextRunDate.Value : DateTime.Now);
                Send();
            }
            else
            {
                Logging.TraceInformation(typeof(MailingList), "Invalid template");
                MailingState = MailingState.InvalidTemplate;
                this.Save();
                SendInvalidTemplate(this, From);
            }

            base.OnCreating();
        }

        /// <summary>
        /// Gets the messages.
        /// </summary>
        /// <value>The messages.</value>
        public virtual IQueryable<MailMessage> Messages
        {
            get
            {
                // The messages of a mailing are the MailMessages whose AttachmentReference points
                // to it, which is also where their attachments come from.
                return EntityStore.Query<MailMessage>().Where(i => i.AttachmentReference == this).OrderByDescending(i => i.SentDateTime);
            }
        }

        /// <summary>
        /// Gets or sets the E-mail subject.
        /// </summary>
        /// <value>The E-mail subject.</value>
        [PersistedProperty(Length=8000)]
        [AvailablePermission(AuthorizationLevel.Select | AuthorizationLevel.Insert)]
        [Required]
        [Searchable]
        public virtual String Subject { get; set; }

        /// <summary>
        /// Sends the completed.
        /// </summary>
        /// <param name="mailing">The mailing.</param>
        /// <param name="toAddress">To address.</param>
        private static void SendCompleted(Mailing mailing, String toAddress)
        {
            // A failure to send the queued notice is logged but does not undo the messages already
            // queued.
            try
            {
                if (!String.IsNullOrEmpty(toAddress))
                {
                    MailService.SendTemplate(
                        "Mail\\MailingList\\Queued.html",
                        toAddress,
                        mailing);
                }
            }
            catch (Exception ex)
            {
                Logging.TraceCritical(typeof(Mailing), ex);
            }
        }

        /// <summary>
        /// Sends the invalid template.
        /// </summary>
        /// <param name="mailing">The mailing.</param>
        /// <param name="toAddress">To address.</param>
        private static void SendInvalidTemplate(Mailing mailing, String toAddress)
        {
            MailService.SendTemplate(
                "Mail\\MailingList\\InvalidTemplate.html",
                toAddress,
                mailing);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Send the message at the next run date.
        /// </summary>
        private void Send()
        {
            // This prevents queueing a second set of messages for a mailing that has already been
            // processed.
            if (MailingState == MailingState.Processed)
            {
                throw new ModelException("Deze mailing is reeds verstuurd.");
            }
            
            if (MailingList.NextRunDate.HasValue)
            {
                SentDateTime = MailingList.NextRunDate.Value;
            }
            else
            {
                SentDateTime = DateTime.Now;
            }

            IEnumerable<IMailable> mailables = MailingList.GetReceipients();

            List<String> queuedAddresses = new List<String>();

            foreach (IMailable recipient in mailables)
            {
                if (recipient != null)
                {
                    // The subject and body are parsed once per recipient and shared by all of that
                    // recipient's addresses.
                    String body = TemplateParser.Parse(
                        DecodedBody, recipient, "<%", "%>");

                    String subject = TemplateParser.Parse(
                        Subject, recipient, "<%", "%>");

                    IEnumerable<System.Net.Mail.MailAddress> addresses = recipient.GetEmailAddresses();

                    if (addresses != null)
                    {
                        foreach (MailAddress address in addresses)
                        {
                            // Duplicates are detected by upper-cased address across the whole
                            // mailing. If two recipients share an address, only the first one gets
                            // a message, with that recipient's personalised text.
                            if (address != null && !String.IsNullOrEmpty(address.Address) && !queuedAddresses.Contains(address.Address.ToUpper()))
                            {
                                MailMessage message = new MailMessage();
                                message.SendAttachmentsAsLink = this.SendAttachmentsAsLink;
                                message.AttachmentReference = this;
                                message.Subject = subject;
                                message.Body = body;
                                message.To = address.Address;
                                message.ToName = recipient.ToString();
                                message.FromName = MailingList.GetFriendlyName(this.From);
                                message.FromAddress = this.From;
                                if (MailingList.NextRunDate.HasValue)
                                {
                                    message.SendDateTime = MailingList.NextRunDate.Value;
                                }
                                else
                                {
                                    message.SendDateTime = DateTime.Now;
                                }
                                // Each message is saved on its own. If an exception occurs partway
                                // through, the messages already queued stay queued and the mailing
                                // is not marked Processed.
                                message.Save();
                                queuedAddresses.Add(address.Address.ToUpper());

                                EntityHistory.LogCustom(recipient, String.Format(Message.LogQueuedMessageFromMailing, subject));
                            }
                        }
                    }
                }
            }

            // The mailing is marked Processed even when no address qualified and no messages were
            // queued.
            MailingState = MailingState.Processed;
            this.Save();

            SendCompleted(this, From);
        }
        #endregion

        #region ValidateTemplateText
        /// <summary>
        /// Validates the subject and body templates against all recipients.
        /// </summary>
        /// <returns></returns>
        public virtual Boolean ValidateTemplateText()
        {
            // Returns false at the first recipient whose subject or body fails validation. A list
            // with no recipients is valid.
            foreach (IMailable recipient in MailingList.GetReceipients())
            {
                if (!TemplateParser.ValidateTemplateText(
                this.Subject, recipient, "<%", "%>"))
                {
                    return false;
                }

                if (!TemplateParser.ValidateTemplateText(
                    this.DecodedBody, recipient, "<%", "%>"))
                {
                    return false;
                }
            }

            return true;
        }      
      
        #endregion
   
        #region ToString
        /// <summary>
        /// Return a string representation of this instance
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            return Subject;
        }
        #endregion
    }
}
