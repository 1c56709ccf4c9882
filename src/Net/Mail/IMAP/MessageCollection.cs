using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Net.Mail.IMAP.Enums;
using MailKit;

namespace CALRIBEX.TELRARA.Net.Mail.IMAP
{
    /// <summary>
    /// The messages of a folder that have been downloaded.
    /// </summary>
    public class MessageCollection : IEnumerable<Message>
    {
        private readonly MailKit.Net.Imap.ImapFolder _folder;
        private readonly List<Message> _messages = new List<Message>();

        internal MessageCollection(MailKit.Net.Imap.ImapFolder folder)
        {
            _folder = folder;
        }

        /// <summary>
        /// Downloads the messages that match the IMAP search query ("ALL", "UNSEEN" ...), at most
        /// count of them (-1: all). The folder is opened read-write, so they can be removed.
        /// </summary>
        public void Download(string query, MessageFetchMode mode, int count)
        {
            if (!_folder.IsOpen || _folder.Access != FolderAccess.ReadWrite)
            {
                _folder.Open(FolderAccess.ReadWrite);
            }
            IEnumerable<UniqueId> ids = _folder.Search(query).UniqueIds;
            if (count >= 0)
            {
                ids = ids.Take(count);
            }
            foreach (UniqueId id in ids)
            {
                if (!_messages.Any(m => m.UniqueId == id))
                {
                    _messages.Add(new Message(this, id, _folder.GetMessage(id)));
                }
            }
        }

        /// <summary>
        /// Deletes the message on the server (flag and expunge) and drops it from the collection.
        /// </summary>
        internal void Remove(Message message)
        {
            _folder.AddFlags(message.UniqueId, MessageFlags.Deleted, true);
            _folder.Expunge();
            _messages.Remove(message);
        }

        public IEnumerator<Message> GetEnumerator()
        {
            return _messages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
