using System;
using CALRIBEX.TELRARA.Diagnostics;
using MailKit.Security;

namespace CALRIBEX.TELRARA.Net.Mail.IMAP
{
    /// <summary>
    /// An IMAP connection (MailKit underneath): port 993 with SSL, else 143 with STARTTLS when the
    /// server offers it.
    /// </summary>
    public class ImapClient : IDisposable
    {
        private readonly MailKit.Net.Imap.ImapClient _client = new MailKit.Net.Imap.ImapClient();
        private readonly string _host;
        private readonly bool _useSsl;

        public ImapClient(string host, bool useSsl, bool validateServerCertificate)
        {
            _host = host;
            _useSsl = useSsl;
            if (!validateServerCertificate)
            {
                _client.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
            }
            Behavior = new ClientBehavior();
            Folders = new FolderCollection(_client, Behavior);
        }

        public ClientBehavior Behavior { get; private set; }

        public FolderCollection Folders { get; private set; }

        /// <summary>
        /// False (and the cause traced) when the server can't be reached or the handshake fails.
        /// </summary>
        public bool Connect()
        {
            try
            {
                _client.Connect(_host, _useSsl ? 993 : 143, _useSsl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTlsWhenAvailable);
                return true;
            }
            catch (Exception ex)
            {
                typeof(ImapClient).TraceError(ex);
                return false;
            }
        }

        /// <summary>
        /// False when the server refuses the user name or password.
        /// </summary>
        public bool Login(string user, string password)
        {
            try
            {
                _client.Authenticate(user, password);
                return true;
            }
            catch (AuthenticationException ex)
            {
                typeof(ImapClient).TraceError(ex);
                return false;
            }
        }

        public void Dispose()
        {
            if (_client.IsConnected)
            {
                _client.Disconnect(true);
            }
            _client.Dispose();
        }
    }
}
