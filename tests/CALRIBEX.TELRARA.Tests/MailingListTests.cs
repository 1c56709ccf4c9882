using System;
using System.Linq;
using System.Threading;
using CALRIBEX.TELRARA.API.Rest;
using CALRIBEX.TELRARA.Example;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.CMS;
using CALRIBEX.TELRARA.Model.Communication.Email;
using CALRIBEX.TELRARA.Model.Communication.Email.Package;
using CALRIBEX.TELRARA.Model.CRM;
using CALRIBEX.TELRARA.Model.Sales;
using CALRIBEX.TELRARA.Model.Scheduling;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// Mailing lists in the application as the site starts it: the example's Newsletter goes to the
    /// stored customers, mail goes out to the SMTP sink, and the inbox that the test's App.config
    /// names (Model.MailingList.*, as site/web.config) is a dovecot on 127.0.0.1:993 with TLS.
    /// </summary>
    [Collection("EntityStore")]
    public class MailingListTests : IClassFixture<SiteStoreFixture>, IDisposable
    {
        private readonly SmtpSink _sink = new SmtpSink();

        public MailingListTests()
        {
            Application.Configuration.MailServer.Port = _sink.Port;
            // Customers stay in the fixture's store across tests. They are added only once, so the
            // mailing goes to exactly ada and grace.
            if (!EntityStore.Query<Customer>().Any())
            {
                foreach (string name in new[] { "ada", "grace" })
                {
                    new Customer { FirstName = name, LastName = "Test", Communication = new Communication { EmailAddress = name + "@telrara.example" } }.Save();
                }
                EntityStore.Flush();
            }
        }

        /// <summary>
        /// A new list as the platform creates one (a "new" pointer), written to at {name}@lists.telrara.example.
        /// </summary>
        private static Newsletter NewList(string name, params string[] senders)
        {
            // Going through the "new" pointer gives the defaults the platform sets, which a plain
            // constructor may not.
            var list = (Newsletter)EntityApiHelper.GetRootEntity(ContentPointer.Parse(typeof(Newsletter).FullName + "/new"));
            list.Name = name;
            list.AuthorizedSenders = senders.Select(i => new AuthorizedSender { EmailAddress = i }).ToList();
            list.Save();
            return list;
        }

        [Fact]
        public void AMailFromAnAuthorizedSenderGoesToTheCustomersAndAnUnauthorizedSenderIsRefused()
        {
            NewList("news", "jan@telrara.example");
            EntityStore.Flush();
            // The start runs the due processes at once in the background; the inbox is served only once
            // that run has begun reading it, so the mails below are read here alone.
            var read = Application.Current.Mapping.Processes.Single(i => i.Type == typeof(ReadMailingList));
            // Waits up to a minute (600 × 100 ms) for the background run to begin, so it can't
            // pick up the mails delivered below.
            for (int i = 0; i < 600 && read.LastRunDate == null; i++) Thread.Sleep(100);
            // Port 993 with TLS, as the test's App.config names the inbox.
            using (var dovecot = new Dovecot(993))
            {
                dovecot.Deliver("1.mail", "From: Jan <jan@telrara.example>", "To: news@lists.telrara.example", "Subject: Agenda",
                    "Message-ID: <agenda-1@telrara.example>", "", "See you on Monday.", "");
                // This sender is not authorized for the list and must get a refusal instead of a
                // mailing.
                dovecot.Deliver("2.mail", "From: someone@telrara.example", "To: news@lists.telrara.example", "Subject: Offer", "", "Buy now.", "");
                MailingList.CheckMessages();
                EntityStore.Flush();
            }
            // Sends the queued messages to the SMTP sink.
            MailMessage.Flush();
            EntityStore.Flush();
            EntityStore.Rollback();

            var mailing = EntityStore.Query<Mailing>().Single(i => i.Subject == "Agenda");
            Assert.Equal(MailingState.Processed, mailing.MailingState);
            Assert.Equal("news", mailing.MailingList.Name);
            // Four mails: the mailing to both customers, a queued notice to the authorized sender
            // and a refusal to the other.
            Assert.Equal(new[] {
                    "ada@telrara.example: Agenda", "grace@telrara.example: Agenda",
                    "jan@telrara.example: Your message has been queued: Agenda",
                    "someone@telrara.example: You may not send to mailing list news" },
                _sink.Received().Select(i => i.To.Mailboxes.Single().Address + ": " + i.Subject).OrderBy(i => i));
        }

        [Fact]
        public void ANewItemThePlatformCreatesHasItsDefaultValues()
        {
            var list = NewList("defaults");
            Assert.True(list.IsEnabled);
            Assert.True(list.Permissions.RequireAuthorizedSenders);
            Assert.NotNull(list.NextRunDate);
        }

        [Fact]
        public void AListsQueueHoldsTheQueuedMessagesOfItsOwnMailings()
        {
            // Sent in two days: the messages stay queued.
            var list = NewList("later");
            // Both lists start in two days, so their messages stay queued. The queue must not hold
            // the other list's messages.
            list.Settings = new ScheduleSettings(DaysOfWeek.All, DateTime.Today.AddDays(2), null, 0);
            var other = NewList("other");
            other.Settings = new ScheduleSettings(DaysOfWeek.All, DateTime.Today.AddDays(2), null, 0);
            EntityStore.Flush();
            new Mailing { MailingList = list, Subject = "Later", Body = "Text", From = "jan@telrara.example" }.Save();
            new Mailing { MailingList = other, Subject = "Other", Body = "Text", From = "jan@telrara.example" }.Save();
            EntityStore.Flush();

            Assert.Equal(new[] { "ada@telrara.example", "grace@telrara.example" }, list.Queue.ToList().Select(i => i.To).OrderBy(i => i));
        }

        [Fact]
        public void AttachmentsSentAsLinksStandInAClosedTable()
        {
            var item = new FAQItem { Title = "Agenda", Question = "q", Answer = "a" };
            item.Save();
            EntityStore.Flush();
            EntityHelper.AddAttachment(item, "agenda.txt", null, new byte[] { 1, 2, 3 });
            // Due a minute ago, so the flush below sends it.
            new MailMessage { To = "ada@telrara.example", Subject = "Linked", Body = "See the agenda.", AttachmentReference = item, SendAttachmentsAsLink = true, SendDateTime = DateTime.Now.AddMinutes(-1) }.Save();
            EntityStore.Flush();

            MailMessage.Flush();

            // The attachment link's row must end with its second cell, and the table must close
            // inside the paragraph.
            Assert.Matches(@"agenda\.txt</a></td>\s*<td>[^<]*</td>\s*</tr>\s*</table>\s*</p>", Assert.Single(_sink.Received()).HtmlBody);
        }

        public void Dispose()
        {
            EntityStore.Rollback();
            _sink.Dispose();
        }
    }
}
