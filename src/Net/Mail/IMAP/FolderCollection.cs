using MailKit;

namespace CALRIBEX.TELRARA.Net.Mail.IMAP
{
    public class FolderCollection
    {
        private readonly MailKit.Net.Imap.ImapClient _client;
        private readonly ClientBehavior _behavior;
        private Folder _inbox;

        internal FolderCollection(MailKit.Net.Imap.ImapClient client, ClientBehavior behavior)
        {
            _client = client;
            _behavior = behavior;
        }

        /// <summary>
        /// The Inbox of the logged-in user (the same object on every call, so downloaded messages
        /// stay with it); null before login.
        /// </summary>
        public Folder Inbox
        {
            get
            {
                if (_inbox == null && _client.Inbox != null)
                {
                    _inbox = new Folder((MailKit.Net.Imap.ImapFolder)_client.Inbox);
                }
                if (_inbox != null && _behavior.ExamineFolders && !_inbox.ImapFolder.IsOpen)
                {
                    _inbox.ImapFolder.Open(FolderAccess.ReadOnly);
                }
                return _inbox;
            }
        }
    }
}
