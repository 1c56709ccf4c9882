namespace CALRIBEX.TELRARA.Net.Mail.IMAP
{
    public class Folder
    {
        internal Folder(MailKit.Net.Imap.ImapFolder folder)
        {
            ImapFolder = folder;
            // Each folder builds its message collection once, on the same ImapFolder.
            Messages = new MessageCollection(folder);
        }

        internal MailKit.Net.Imap.ImapFolder ImapFolder { get; private set; }

        public MessageCollection Messages { get; private set; }
    }
}
