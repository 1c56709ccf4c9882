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
    /// Debian's dovecot (dovecot-imapd) with its own configuration on 127.0.0.1 and one user "list"
    /// (password "secret"): on 143 without TLS, or on 993 with TLS and the certificate for 127.0.0.1
    /// that .ci/run makes (Certificate + ".pem" and ".key") and has Mono trust.
    /// </summary>
    internal sealed class Dovecot : IDisposable
    {
        internal const string Certificate = "/etc/dovecot/private/telrara-imap";
        /// <summary>
        /// A new root per instance keeps configuration, mail and pid file apart between servers.
        /// </summary>
        private readonly string _root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "telrara-imap-" + Guid.NewGuid().ToString("N"));
        private readonly int _port;

        internal Dovecot(int port)
        {
            _port = port;
            Directory.CreateDirectory(System.IO.Path.Combine(_root, "run"));
            Directory.CreateDirectory(System.IO.Path.Combine(_root, "home", "list", "Maildir", "new"));
            File.WriteAllText(System.IO.Path.Combine(_root, "users"), "list:{PLAIN}secret\n");
            // Plaintext auth is allowed so LOGIN works on 143 without TLS. Port 0 turns off the
            // listener that isn't used. An empty chroot turns chroot off for imap-login and anvil.
            File.WriteAllText(System.IO.Path.Combine(_root, "dovecot.conf"), String.Join("\n",
                "base_dir = " + _root + "/run", "state_dir = " + _root + "/run", "log_path = " + _root + "/dovecot.log",
                "protocols = imap", "listen = 127.0.0.1", "disable_plaintext_auth = no", "first_valid_uid = 1", "auth_failure_delay = 0",
                port == 993 ? "ssl = required\nssl_cert = <" + Certificate + ".pem\nssl_key = <" + Certificate + ".key" : "ssl = no",
                "mail_location = maildir:" + _root + "/home/%u/Maildir",
                "passdb {", "  driver = passwd-file", "  args = scheme=PLAIN " + _root + "/users", "}",
                "userdb {", "  driver = static", "  args = uid=nobody gid=nogroup home=" + _root + "/home/%u", "}",
                "service imap-login {", "  chroot =", "  inet_listener imap {", "    port = " + (port == 993 ? 0 : port), "  }",
                "  inet_listener imaps {", "    port = " + (port == 993 ? 993 : 0), "  }", "}",
                "service anvil {", "  chroot =", "}", ""));
            // The mail user is nobody (see userdb). The Maildir this process created must be
            // writable by it.
            Process.Start("/bin/chmod", "-R a+rwX " + _root + "/home").WaitForExit();
            // The port is shared by every test run on the machine: wait until it is free.
            for (int i = 0; i < 600 && !Start(); i++) Thread.Sleep(100);
        }

        /// <summary>
        /// Puts a mail (its header and body lines) into the inbox of "list".
        /// </summary>
        internal void Deliver(string name, params string[] lines)
        {
            // Files in Maildir/new are read as new mail. Header and body lines are joined with
            // CRLF, as mail lines are.
            File.WriteAllText(System.IO.Path.Combine(_root, "home", "list", "Maildir", "new", name), String.Join("\r\n", lines));
        }

        private bool Start()
        {
            // The master goes to the background, and this process exits. A nonzero exit code means
            // it could not start, for instance because the port is taken.
            var dovecot = Process.Start("/usr/sbin/dovecot", "-c " + _root + "/dovecot.conf");
            dovecot.WaitForExit();
            return dovecot.ExitCode == 0;
        }

        private bool Listening()
        {
            try { using (new System.Net.Sockets.TcpClient("127.0.0.1", _port)) return true; }
            catch (System.Net.Sockets.SocketException) { return false; }
        }

        public void Dispose()
        {
            if (File.Exists(_root + "/run/master.pid"))
            {
                // Stops the master, then waits up to five seconds (50 × 100 ms) for the port to
                // close so the next server can bind it.
                Process.Start("/usr/bin/kill", File.ReadAllText(_root + "/run/master.pid").Trim()).WaitForExit();
                for (int i = 0; i < 50 && Listening(); i++) Thread.Sleep(100);
            }
            Directory.Delete(_root, true);
        }
    }

    /// <summary>
    /// Reads a mailbox of a dovecot on 127.0.0.1:143.
    /// </summary>
    public class ImapTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a fresh server and inbox.
        /// </summary>
        private readonly Dovecot _dovecot = new Dovecot(143);

        public ImapTests()
        {
            _dovecot.Deliver("1.mail",
                "From: Jan <jan@telrara.example>", "To: news@lists.telrara.example", "Subject: Agenda",
                "Message-ID: <agenda-1@telrara.example>", "MIME-Version: 1.0",
                "Content-Type: multipart/mixed; boundary=\"b\"", "", "--b", "Content-Type: text/plain", "", "See the agenda.",
                "--b", "Content-Type: application/octet-stream", "Content-Disposition: attachment; filename=\"agenda.txt\"",
                "Content-Transfer-Encoding: base64", "", Convert.ToBase64String(new byte[] { 1, 2, 3 }), "--b--", "");
        }

        private ImapClient Open(string password)
        {
            var client = new ImapClient("127.0.0.1", false, false);
            Assert.True(client.Connect());
            // Login must succeed exactly when the password is the right one; this is all the
            // wrong-password test checks.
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
                // Attachment data is fetched only on Download.
                Assert.False(attachment.Downloaded);
                attachment.Download();
                Assert.Equal("agenda.txt", attachment.FileName);
                Assert.Equal(new byte[] { 1, 2, 3 }, attachment.FileData);
                // Removal must reach the server: the second connection finds the inbox empty.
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
            _dovecot.Dispose();
        }
    }
}
