using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using CALRIBEX.TELRARA.Net.Mail.IMAP;
using CALRIBEX.TELRARA.Net.Mail.IMAP.Enums;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// Reads a mailbox of Debian's dovecot (dovecot-imapd), started on 127.0.0.1:143 with its own
    /// configuration and one user "list" (password "secret").
    /// </summary>
    public class ImapTests : IDisposable
    {
        private readonly string _root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "telrara-imap-" + Guid.NewGuid().ToString("N"));

        public ImapTests()
        {
            Directory.CreateDirectory(System.IO.Path.Combine(_root, "run"));
            Directory.CreateDirectory(System.IO.Path.Combine(_root, "home", "list", "Maildir", "new"));
            File.WriteAllText(System.IO.Path.Combine(_root, "users"), "list:{PLAIN}secret\n");
            File.WriteAllText(System.IO.Path.Combine(_root, "dovecot.conf"), String.Join("\n",
                "base_dir = " + _root + "/run", "state_dir = " + _root + "/run", "log_path = " + _root + "/dovecot.log",
                "protocols = imap", "listen = 127.0.0.1", "ssl = no", "disable_plaintext_auth = no", "first_valid_uid = 1", "auth_failure_delay = 0",
                "mail_location = maildir:" + _root + "/home/%u/Maildir",
                "passdb {", "  driver = passwd-file", "  args = scheme=PLAIN " + _root + "/users", "}",
                "userdb {", "  driver = static", "  args = uid=nobody gid=nogroup home=" + _root + "/home/%u", "}",
                "service imap-login {", "  chroot =", "  inet_listener imap {", "    port = 143", "  }", "  inet_listener imaps {", "    port = 0", "  }", "}",
                "service anvil {", "  chroot =", "}", ""));
            File.WriteAllText(System.IO.Path.Combine(_root, "home", "list", "Maildir", "new", "1.mail"), String.Join("\r\n",
                "From: Jan <jan@telrara.example>", "To: news@lists.telrara.example", "Subject: Agenda",
                "Message-ID: <agenda-1@telrara.example>", "MIME-Version: 1.0",
                "Content-Type: multipart/mixed; boundary=\"b\"", "", "--b", "Content-Type: text/plain", "", "See the agenda.",
                "--b", "Content-Type: application/octet-stream", "Content-Disposition: attachment; filename=\"agenda.txt\"",
                "Content-Transfer-Encoding: base64", "", Convert.ToBase64String(new byte[] { 1, 2, 3 }), "--b--", ""));
            Process.Start("/bin/chmod", "-R a+rwX " + _root + "/home").WaitForExit();
            // Port 143 is shared by every test run on the machine: wait until it is free.
            for (int i = 0; i < 600 && !StartDovecot(); i++) Thread.Sleep(100);
        }

        private bool StartDovecot()
        {
            var dovecot = Process.Start("/usr/sbin/dovecot", "-c " + _root + "/dovecot.conf");
            dovecot.WaitForExit();
            return dovecot.ExitCode == 0;
        }

        private static bool Listening()
        {
            try { using (new System.Net.Sockets.TcpClient("127.0.0.1", 143)) return true; }
            catch (System.Net.Sockets.SocketException) { return false; }
        }

        private ImapClient Open(string password)
        {
            var client = new ImapClient("127.0.0.1", false, false);
            Assert.True(client.Connect());
            Assert.Equal(password == "secret", client.Login("list", password));
            return client;
        }

        [Fact]
        public void InboxMessageIsReadWithItsAttachmentAndRemovedFromTheServer()
        {
            using (var client = Open("secret"))
            {
                client.Folders.Inbox.Messages.Download("ALL", MessageFetchMode.ClientDefault, -1);
                var message = Assert.Single(client.Folders.Inbox.Messages.ToList());
                Assert.Equal("jan@telrara.example", message.From.Address);
                Assert.Equal("news@lists.telrara.example", message.To.Single().Address);
                Assert.True(message.Body.HasText && !message.Body.HasHtml);
                var attachment = Assert.Single(message.Attachments);
                Assert.False(attachment.Downloaded);
                attachment.Download();
                Assert.Equal("agenda.txt", attachment.FileName);
                Assert.Equal(new byte[] { 1, 2, 3 }, attachment.FileData);
                message.Remove();
            }
            using (var client = Open("secret"))
            {
                client.Folders.Inbox.Messages.Download("ALL", MessageFetchMode.ClientDefault, -1);
                Assert.Empty(client.Folders.Inbox.Messages);
            }
        }

        [Fact]
        public void WrongPasswordFailsTheLogin()
        {
            Open("wrong").Dispose();
        }

        public void Dispose()
        {
            if (File.Exists(_root + "/run/master.pid"))
            {
                Process.Start("/usr/bin/kill", File.ReadAllText(_root + "/run/master.pid").Trim()).WaitForExit();
                for (int i = 0; i < 50 && Listening(); i++) Thread.Sleep(100);
            }
            Directory.Delete(_root, true);
        }
    }
}
