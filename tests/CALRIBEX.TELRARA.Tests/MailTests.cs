using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Communication.Email;
using CALRIBEX.TELRARA.Template;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    public class TemplateParserTests
    {
        public class Person
        {
            public string Name { get; set; }
            public string City { get; set; }
        }

        [Fact]
        public void TagsAreFilledFromTheObjectAndExtraTagsWin()
        {
            // Spaces inside a tag are trimmed. Extra tags override the object's properties (City
            // becomes Leiden) and fill names it lacks (Code).
            var text = TemplateParser.Parse("Dear <var> Name </var> from <var>City</var>, <var>Code</var>",
                new Person { Name = "Jan", City = "Delft" }, new TemplateTag("City", "Leiden"), new TemplateTag("Code", "42"));

            Assert.Equal("Dear Jan from Leiden, 42", text);
        }
    }

    /// <summary>
    /// python3's aiosmtpd (Debian package python3-aiosmtpd) on a free port of 127.0.0.1, which writes
    /// each message it receives into a maildir.
    /// </summary>
    internal sealed class SmtpSink : IDisposable
    {
        private readonly string _maildir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "telrara-smtp-" + Guid.NewGuid().ToString("N"));
        private readonly Process _sink;
        internal readonly int Port;

        internal SmtpSink()
        {
            // Port 0 lets the system pick a free port. The listener is stopped so aiosmtpd can
            // bind it; another process could take it in between.
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            Port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // -n keeps aiosmtpd from trying to drop privileges. The Mailbox handler writes each
            // message into the maildir.
            _sink = Process.Start(new ProcessStartInfo("/usr/bin/python3", String.Format("-m aiosmtpd -n -l 127.0.0.1:{0} -c aiosmtpd.handlers.Mailbox {1}", Port, _maildir)) { UseShellExecute = false });
            // Waits up to ten seconds (100 × 100 ms) for the sink to accept connections.
            for (int i = 0; i < 100 && !CanConnect(Port); i++) Thread.Sleep(100);
        }

        private static bool CanConnect(int port)
        {
            try { using (new TcpClient("127.0.0.1", port)) return true; }
            catch (SocketException) { return false; }
        }

        internal MimeKit.MimeMessage[] Received()
        {
            var dir = System.IO.Path.Combine(_maildir, "new");
            // The maildir's new folder appears only with the first message, so its absence means
            // nothing arrived.
            return Directory.Exists(dir) ? Directory.GetFiles(dir).Select(f => MimeKit.MimeMessage.Load(f)).ToArray() : new MimeKit.MimeMessage[0];
        }

        public void Dispose()
        {
            _sink.Kill();
            _sink.WaitForExit();
            if (Directory.Exists(_maildir)) Directory.Delete(_maildir, true);
        }
    }

    /// <summary>
    /// Mail over SMTP to the sink.
    /// </summary>
    [Collection("Application")]
    public class MailServiceTests : IDisposable
    {
        private readonly string _workingDirectory;
        private readonly string _root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "telrara-mail-" + Guid.NewGuid().ToString("N"));
        private readonly SmtpSink _sink = new SmtpSink();

        public MailServiceTests()
        {
            Directory.CreateDirectory(System.IO.Path.Combine(_root, "Templates", "Mail"));
            TestApplication.EnsureStarted();
            // These settings are static application state, shared by every test in the
            // "Application" collection.
            Application.Configuration.MailServer.Port = _sink.Port;
            Application.Configuration.MailServer.From = "site@telrara.example";
            // Kept so Dispose can restore the working directory for later tests.
            _workingDirectory = Application.Configuration.Environment.WorkingDirectoryPath;
            Application.Configuration.Environment.WorkingDirectoryPath = _root;
        }

        [Fact]
        public void MailWithoutSenderGoesOutFromTheConfiguredAddress()
        {
            MailService.Send("someone@telrara.example", "Hello", "Body text");

            var mail = Assert.Single(_sink.Received());
            Assert.Equal("site@telrara.example", mail.From.Mailboxes.Single().Address);
            Assert.Equal("Hello", mail.Subject);
        }

        [Fact]
        public void TemplateMailTakesItsSubjectFromTheFilledTitle()
        {
            File.WriteAllText(System.IO.Path.Combine(_root, "Templates", "Mail", "Reply.html"),
                "<html><head><title>Re: <% Reason %></title></head><body><p><% Reason %> noted</p></body></html>");

            MailService.SendTemplate(@"Mail\Reply.html", "someone@telrara.example", new TemplateTag("Reason", "Complaint"));
            // A template that doesn't exist sends nothing, so exactly one mail arrives.
            MailService.SendTemplate(@"Mail\Missing.html", "someone@telrara.example");

            var mail = Assert.Single(_sink.Received());
            Assert.Equal("Re: Complaint", mail.Subject);
            Assert.Contains("Complaint noted", mail.HtmlBody);
        }

        public void Dispose()
        {
            Application.Configuration.Environment.WorkingDirectoryPath = _workingDirectory;
            _sink.Dispose();
            Directory.Delete(_root, true);
        }
    }
}
