using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Scheduling;
using CALRIBEX.TELRARA.Net.Mail.IMAP;
using CALRIBEX.TELRARA.Net.Mail.IMAP.Enums;
using CALRIBEX.TELRARA.Resources;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Template;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Linq.Expressions;
using MailMessage = CALRIBEX.TELRARA.Model.Communication.Email.MailMessage;

namespace CALRIBEX.TELRARA.Model.Communication.Email
{
    /// <summary>
    /// A mailing list fed from one IMAP mailbox: mail to EscapedName at DomainName becomes a
    /// Mailing of the matching list.
    /// </summary>
    public abstract class MailingList : StorableObject, ISchedulable, IMailingList
    {
        /// <summary>
        /// Read from app settings on every access. When unset, no recipient domain matches, so
        /// every message is skipped and stays in the mailbox.
        /// </summary>
        public static string DomainName { get { return ConfigurationManager.AppSettings["Model.MailingList.DomainName"]; } }

        public abstract System.Collections.Generic.IEnumerable<IMailable> GetReceipients();

        /// <summary>
        /// Pulls new mail first, then sends delivery reports for mailings that asked for one, are
        /// not yet notified and whose SentDateTime has passed.
        /// </summary>
        public static void CheckMessages()
        {
            QueueMessages();
            foreach (Mailing mailing in EntityStore.Query<Mailing>().Where(i => i.IsNotified == false && i.SendDeliveryReport && i.SentDateTime < DateTime.Now))
            {
                mailing.DoSendDeliveryReport();
            }
        }

        /// <summary>
        /// Addresses are lowercased and de-duplicated, so "A@x" and "a@x" count once; empty
        /// addresses are skipped.
        /// </summary>
        private System.Collections.Generic.IEnumerable<string> GetEmailAdresses()
        {
            var addresses = new List<string>();
            foreach (IMailable receipient in GetReceipients())
            {
                foreach (System.Net.Mail.MailAddress address in receipient.GetEmailAddresses())
                {
                    if (!string.IsNullOrEmpty(address.Address))
                    {
                        string lowered = address.Address.ToLower();
                        if (!addresses.Contains(lowered))
                        {
                            addresses.Add(lowered);
                        }
                    }
                }
            }
            return addresses;
        }

        [PersistedState]
        public virtual bool SendDeliveryReport { get; set; }

        public virtual string GetFriendlyName(string emailAdres)
        {
            // The match here is exact and case-sensitive, unlike IsAuthorized; an unknown sender
            // gets an empty string, not null.
            var authorizedsender = AuthorizedSenders.Where(i => i.EmailAddress == emailAdres).FirstOrDefault();

            return authorizedsender == null ? string.Empty : authorizedsender.FriendlyName;
        }

        public virtual ScheduleSettings GetSchedule()
        {
            return Settings;
        }

        public virtual bool IsAuthorized(string emailAdres)
        {
            this.TraceInformation("Checking authorization for email address {0}.", emailAdres);

            // Checks run in order: authorization off admits anyone, even a blank address; then a
            // blank address is refused; then authorized senders; then members.
            if (!Permissions.RequireAuthorizedSenders)
            {
                this.TraceInformation("Permissions are disabled. {0} has access to mailinglist '{1}'.", emailAdres, this);
                return true;
            }

            if (string.IsNullOrEmpty(emailAdres))
            {
                this.TraceInformation("From address is blank. Cannot determine permissions. Permission denied.");
                return false;
            }

            // Authorized senders match regardless of case.
            bool authorizedsender = AuthorizedSenders.Where(i => string.Equals(i.EmailAddress, emailAdres, StringComparison.InvariantCultureIgnoreCase)).Count() > 0;
            if (authorizedsender)
            {
                this.TraceInformation("E-mail address {0} exists in authorized senders list for mailinglist '{1}'. Permission granted", emailAdres, this);
                return true;
            }
            this.TraceInformation("E-mail address {0} does not exist in authorized senders list for mailinglist '{1}'.", emailAdres, this);
            if (!Permissions.MembersAuthorized)
            {
                this.TraceInformation("Members are not authorized for mailinglist '{1}'. Permission denied for e-mail address {0}.", emailAdres, this);
                return false;
            }
            // Builds the full member address list, so it runs only when the sender is not an
            // authorized sender and members are allowed.
            if (GetEmailAdresses().Contains(emailAdres, StringComparer.InvariantCultureIgnoreCase))
            {
                this.TraceInformation("E-mail address {0} is of a member of mailinglist '{1}'. Permission granted.", emailAdres, this);
                return true;
            }

            this.TraceInformation("E-mail address {0} is not of a member of mailinglist '{1}'. Permission denied.", emailAdres, this);
            return false;
        }

        protected override void OnDeleting()
        {
            // Mailings are detached and saved one by one rather than deleted, so they outlive the
            // list.
            foreach (var mailing in this.Mailings)
            {
                mailing.MailingList = null;
                mailing.Save();
            }
        }

        private static bool QueueMessageToMailingList(CALRIBEX.TELRARA.Net.Mail.IMAP.Message email)
        {
            // True as soon as any recipient is in DomainName, even if the message is then refused
            // or fails; the caller then removes it from the server.
            bool messageForMailingList = false;
            foreach (var recipient in email.To)
            {
                // The part before the first '@' is the list name and the next part the domain.
                var addressParts = recipient.Address.Split('@');

                string mailingListName = addressParts[0];
                string maillingDomain = addressParts[1];

                if (string.Equals(maillingDomain, DomainName, StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        CALRIBEX.TELRARA.Model.Communication.Email.MailingList mailingList;
                        // Set before the lookup, so a failure still counts as handled: the sender
                        // gets FailedToParse and the message is removed.
                        messageForMailingList = true;
                        // Matched on EscapedName, so a list named "Team News" is reached at
                        // "Team-News" in DomainName.
                        mailingList = EntityStore.Query<CALRIBEX.TELRARA.Model.Communication.Email.MailingList>().Where(i => i.EscapedName == mailingListName).FirstOrDefault();

                        if (mailingList == null)
                        {
                            typeof(CALRIBEX.TELRARA.Model.Communication.Email.MailingList).TraceInformation(TraceMessage.MailingListNotExists, mailingListName);
                            // The lookup result passed here is always null.
                            SendNotExists(mailingList, email.From.Address);
                        }
                        else if (!mailingList.IsEnabled)
                        {
                            typeof(CALRIBEX.TELRARA.Model.Communication.Email.MailingList).TraceInformation(TraceMessage.MailingListNotEnabled, mailingListName);
                            SendDisabled(mailingList, email.From.Address);
                        }
                        else if (!mailingList.NextRunDate.HasValue)
                        {
                            // Disabled lists were caught above, so a null NextRunDate here means
                            // the list has no Settings or no next date.
                            typeof(CALRIBEX.TELRARA.Model.Communication.Email.MailingList).TraceInformation(TraceMessage.MailingListNoSchedule, mailingListName);
                            SendDisabled(mailingList, email.From.Address);
                        }
                        else if (!mailingList.IsAuthorized(email.From.Address))
                        {
                            typeof(CALRIBEX.TELRARA.Model.Communication.Email.MailingList).TraceInformation(TraceMessage.SenderNotAuthorizedForMailingList, email.From.Address, mailingListName);
                            SendNotAuthorized(mailingList, email.From.Address);
                        }
                        else
                        {
                            typeof(CALRIBEX.TELRARA.Model.Communication.Email.MailingList).TraceInformation(TraceMessage.CreatingMailing, email.Subject, mailingListName);
                            // The mailing is saved before attachments are added; a failure part
                            // way leaves it saved with the attachments added so far, and the
                            // sender also gets FailedToParse.
                            var mailing = new Mailing();
                            mailing.SendDeliveryReport = mailingList.SendDeliveryReport;
                            mailing.SendAttachmentsAsLink = mailingList.SendAttachmentsAsLink;
                            mailing.Subject = email.Subject;

                            // HTML is preferred over plain text; with neither, Body stays unset.
                            if (email.Body.HasHtml)
                            {
                                mailing.Body = email.Body.Html;
                            }
                            else if (email.Body.HasText)
                            {
                                mailing.Body = email.Body.Text;
                            }

                            mailing.From = email.From.Address;
                            mailing.MailingList = mailingList;
                            mailing.MessageID = email.MessageId;

                            mailing.Save();
                            typeof(CALRIBEX.TELRARA.Model.Communication.Email.MailingList).TraceDebug(TraceMessage.MessageBody, mailing.Subject, mailing.Body);
                            foreach (CALRIBEX.TELRARA.Net.Mail.IMAP.Attachment attachment in email.Attachments)
                            {
                                if (!attachment.Downloaded)
                                {
                                    attachment.Download();
                                }
                                typeof(MailingList).TraceDebug("Adding attachment '{0}' with a size of {1} bytes to mailing '{2}'", attachment.FileName, attachment.FileData.Length, mailing.Subject);
                                EntityHelper.AddAttachment(mailing, attachment.FileName, "Attachments", attachment.FileData);
                            }
                            typeof(MailingList).TraceInformation("Added {0} attachments for mail '{1}'", email.Attachments.Length, email.Subject);
                            // LastCheckDate moves only when a mailing is created, not for refused
                            // or failed mail.
                            mailingList.LastCheckDate = DateTime.Now;
                            mailingList.Save();
                        }
                    }
                    catch (Exception exc)
                    {
                        typeof(CALRIBEX.TELRARA.Model.Communication.Email.MailingList).TraceError(exc);
                        FailedToParse(email.From.Address, exc.Message);
                    }
                }
                else
                {
                    typeof(CALRIBEX.TELRARA.Model.Communication.Email.MailingList).TraceInformation("Skipping message '{0}'. The email-address '{1}' is not part of listeningdomain '{2}'", email.Subject, recipient.Address, DomainName);
                }
            }
            return messageForMailingList;
        }

        public static void QueueMessages()
        {
            typeof(CALRIBEX.TELRARA.Model.Communication.Email.MailingList).TraceInformation(TraceMessage.CheckingIMAPMailbox);

            // Host, user name and password come from app settings; without a host the method
            // returns quietly after the debug trace.
            string host = ConfigurationManager.AppSettings["Model.MailingList.IMAP.Host"];
            string username = ConfigurationManager.AppSettings["Model.MailingList.IMAP.Username"];
            string password = ConfigurationManager.AppSettings["Model.MailingList.IMAP.Password"];

            typeof(CALRIBEX.TELRARA.Model.Communication.Email.MailingList).TraceDebug(TraceMessage.ConnectingToIMAPHost, host);
            if (string.IsNullOrEmpty(host))
            {
                return;
            }
            using (var client = new ImapClient(host, true, true))
            {
                if (client.Connect())
                {
                    if (client.Login(username, password))
                    {
                        // When the inbox is not found at first, ExamineFolders is turned on and
                        // the inbox is looked up again.
                        if (client.Folders.Inbox == null)
                        {
                            client.Behavior.ExamineFolders = true;
                        }
                        if (client.Folders.Inbox != null)
                        {
                            // Downloads every message in the inbox, not only new ones; mail that
                            // was not handled is fetched again on every run.
                            client.Folders.Inbox.Messages.Download("ALL", MessageFetchMode.ClientDefault, -1);
                        }
                        // ToList copies the messages, so Remove inside the loop does not change
                        // the sequence being enumerated.
                        foreach (var email in client.Folders.Inbox.Messages.ToList())
                        {
                            // Only messages addressed to DomainName are removed from the server;
                            // all others stay.
                            if (QueueMessageToMailingList(email))
                            {
                                typeof(CALRIBEX.TELRARA.Model.Communication.Email.MailingList).TraceInformation(TraceMessage.DeletingIMAPMessageFromServer, email.Subject);
                                email.Remove();
                                typeof(CALRIBEX.TELRARA.Model.Communication.Email.MailingList).TraceInformation(TraceMessage.DeletedIMAPMessageFromServer);
                            }
                        }
                    }
                    else
                    {
                        typeof(CALRIBEX.TELRARA.Model.Communication.Email.MailingList).TraceError(string.Format(TraceMessage.LoginFailedForMailBox, host, username));
                    }
                }
                else
                {
                    typeof(CALRIBEX.TELRARA.Model.Communication.Email.MailingList).TraceError(TraceMessage.ConnectionToMailServerFailed, host);
                }
            }
            typeof(CALRIBEX.TELRARA.Model.Communication.Email.MailingList).TraceInformation(TraceMessage.IMAPMailboxCheckComplete);
        }

        public override void SetDefaultValues()
        {
            // New lists start enabled, require authorized senders, and run Immediately from today
            // with no end date.
            base.SetDefaultValues();

            this.IsEnabled = true;
            this.Permissions = new PermissionSettings();
            this.Permissions.RequireAuthorizedSenders = true;
            this.Settings = new ScheduleSettings(DaysOfWeek.All, DateTime.Today, null, (int)ScheduleInterval.Immediately);
        }

        [ModelMethod(MaxPermissions = AuthorizationLevel.None), AvailablePermission(AuthorizationLevel.None)]
        public virtual void SetSchedule(DaysOfWeek days, DateTime startdate, DateTime? enddate, int interval)
        {
            // Creates Settings when missing; the list is saved at once.
            if (this.Settings == null)
            {
                this.Settings = new ScheduleSettings();
            }
            this.Settings.Days = days;
            this.Settings.EndDate = enddate;
            this.Settings.StartDate = startdate;
            this.Settings.Interval = (ScheduleInterval)interval;
            this.Save();
        }

        [ModelMethod]
        public virtual void SendMessage([Required]string subject, [PropertyContext("Html")][Required]string body)
        {
            // Sent as the signed-in user; the IsAuthorized checks apply to incoming mail only.
            // SendDeliveryReport keeps its default here, while incoming mail copies it from the
            // list.
            new Mailing { SendAttachmentsAsLink = this.SendAttachmentsAsLink, Subject = subject, Body = body, From = Application.User.EmailAddress, MailingList = this }.Save();
        }

        public override string ToString()
        {
            return this.Name;
        }

        [PersistedState, RemoveFromListMethod(RemoveFromListMethod.Delete), Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](6,25)")]
        public virtual System.Collections.Generic.IList<AuthorizedSender> AuthorizedSenders { get; set; }

        [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](8,22)")]
        public virtual string EmailAddress
        {
            get
            {
                // Null when Name is empty. Built from EscapedName, which is refreshed only in
                // OnCreating and OnSaving, so after a rename the address keeps the old name until
                // the list is saved.
                return string.IsNullOrEmpty(this.Name) ? null : string.Format("{0}@{1}", this.EscapedName, DomainName);
            }
        }

        [PersistedState]
        public virtual bool IsEnabled { get; set; }

        [PersistedState]
        public virtual bool SendAttachmentsAsLink { get; set; }

        [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](2,11)"), AvailablePermission(AuthorizationLevel.Select), PropertyContext("DateTime"), DefaultOutput, PersistedState]
        public virtual DateTime? LastCheckDate { get; set; }

        [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](9,11)"), AvailablePermission(AuthorizationLevel.None), InverseRelatedProperty("MailingList"), PersistedState]
        public virtual IEnumerable<Mailing> Mailings { get; set; }

        [PersistedState, DefaultSortValue, DefaultOutput, Searchable]
        public virtual string Name { get; set; }

        [AvailablePermission(AuthorizationLevel.None), PersistedState]
        public virtual string EscapedName { get; set; }

        public override void OnCreating()
        {
            base.OnCreating();

            // Only spaces become hyphens; other characters stay. A null Name leaves EscapedName
            // unchanged.
            if (this.Name != null)
            {
                this.EscapedName = this.Name.Replace(" ", @"-");
            }
        }

        protected override void OnSaving(UpdateChangeContext context)
        {
            base.OnSaving(context);

            // Repeated on every save so EscapedName follows renames.
            if (this.Name != null)
            {
                this.EscapedName = this.Name.Replace(" ", @"-");
            }
        }

        [DefaultOutput, PropertyContext("DateTime"), ConditionalAvailability("IsEnabled", true)]
        public virtual DateTime? NextRunDate
        {
            get
            {
                // Null while the list is disabled or has no Settings; incoming mail is refused
                // whenever this is null.
                if (this.Settings != null && this.IsEnabled)
                {
                    return this.Settings.NextDate();
                }
                return null;
            }
        }

        [PersistedState]
        public virtual PermissionSettings Permissions { get; set; }

        [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](7,8)")]
        public virtual IQueryable<MailMessage> Queue
        {
            get
            {
                // The store compares a message's AttachmentReference (mapped as <any>) with a given
                // entity only, not with another query's: each mailing of the list gives its own.
                return ProcessedMailings.ToList().SelectMany(j => j.Messages.Where(i => i.State == MailMessageState.Queued)).AsQueryable();
            }
        }

        [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](2,25)")]
        public virtual IQueryable<Mailing> ProcessedMailings
        {
            get
            {
                // The query is only composed here; mailings match on this list as an entity.
                return EntityStore.Query<Mailing>().Where(i => i.MailingList == this);
            }
        }

        [AvailablePermission(AuthorizationLevel.None), PersistedState]
        public virtual ScheduleSettings Settings { get; set; }

        private static void FailedToParse(string toAddress, string reason)
        {
            // The reason is the exception message, passed to the template as the Reason tag.
            MailService.SendTemplate(@"Mail\MailingList\FailedToParse.html", toAddress, new TemplateTag("Reason", reason));
        }

        private static void SendDisabled(MailingList mailingList, string toAddress)
        {
            MailService.SendTemplate(@"Mail\MailingList\SendDisabled.html", toAddress, mailingList);
        }

        private static void SendNotAuthorized(MailingList mailingList, string toAddress)
        {
            MailService.SendTemplate(@"Mail\MailingList\NotAuthorized.html", toAddress, mailingList);
        }

        private static void SendNotExists(MailingList mailing, string toAddress)
        {
            MailService.SendTemplate(@"Mail\MailingList\NotExists.html", toAddress, mailing);
        }
    }
}
