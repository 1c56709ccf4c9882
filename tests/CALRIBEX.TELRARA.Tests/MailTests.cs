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
            var text = TemplateParser.Parse("Dear <var> Name </var> from <var>City</var>, <var>Code</var>",
                new Person { Name = "Jan", City = "Delft" }, new TemplateTag("City", "Leiden"), new TemplateTag("Code", "42"));

            Assert.Equal("Dear Jan from Leiden, 42", text);
        }
    }

    /// <summary>
    /// Mail over SMTP to python3's aiosmtpd (Debian package python3-aiosmtpd), which writes each
    /// message it receives into a maildir.
    /// </summary>
    [Collection("Application")]
    public class MailServiceTests : IDisposable
    {
        private readonly string _workingDirectory;
        private readonly string _root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "telrara-mail-" + Guid.NewGuid().ToString("N"));
        private readonly Process _sink;

        public MailServiceTests()
        {
            int port;
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Directory.CreateDirectory(System.IO.Path.Combine(_root, "Templates", "Mail"));
            _sink = Process.Start(new ProcessStartInfo("/usr/bin/python3", String.Format("-m aiosmtpd -n -l 127.0.0.1:{0} -c aiosmtpd.handlers.Mailbox {1}", port, System.IO.Path.Combine(_root, "maildir"))) { UseShellExecute = false });
            for (int i = 0; i < 100 && !CanConnect(port); i++) Thread.Sleep(100);
            TestApplication.EnsureStarted();
            Application.Configuration.MailServer.Port = port;
            Application.Configuration.MailServer.From = "site@telrara.example";
            _workingDirectory = Application.Configuration.Environment.WorkingDirectoryPath;
            Application.Configuration.Environment.WorkingDirectoryPath = _root;
        }

        private static bool CanConnect(int port)
        {
            try { using (new TcpClient("127.0.0.1", port)) return true; }
            catch (SocketException) { return false; }
        }

        private string[] Received()
        {
            var dir = System.IO.Path.Combine(_root, "maildir", "new");
            return Directory.Exists(dir) ? Directory.GetFiles(dir).Select(File.ReadAllText).ToArray() : new string[0];
        }

        [Fact]
        public void MailWithoutSenderGoesOutFromTheConfiguredAddress()
        {
            MailService.Send("someone@telrara.example", "Hello", "Body text");

            var mail = Assert.Single(Received());
            Assert.Contains("From: site@telrara.example", mail);
            Assert.Contains("Subject: Hello", mail);
        }

        [Fact]
        public void TemplateMailTakesItsSubjectFromTheFilledTitle()
        {
            File.WriteAllText(System.IO.Path.Combine(_root, "Templates", "Mail", "Reply.html"),
                "<html><head><title>Re: <% Reason %></title></head><body><p><% Reason %> noted</p></body></html>");

            MailService.SendTemplate(@"Mail\Reply.html", "someone@telrara.example", new TemplateTag("Reason", "Complaint"));
            MailService.SendTemplate(@"Mail\Missing.html", "someone@telrara.example");

            var mail = Assert.Single(Received());
            Assert.Contains("Subject: Re: Complaint", mail);
            Assert.Contains("Complaint noted", mail);
        }

        public void Dispose()
        {
            Application.Configuration.Environment.WorkingDirectoryPath = _workingDirectory;
            _sink.Kill();
            _sink.WaitForExit();
            Directory.Delete(_root, true);
        }
    }
}
