using System.IO;
using MimeKit;

namespace CALRIBEX.TELRARA.Net.Mail.IMAP
{
    /// <summary>
    /// An attachment of a downloaded message; its content is decoded on Download.
    /// </summary>
    public class Attachment
    {
        private readonly MimePart _part;

        internal Attachment(MimePart part)
        {
            _part = part;
        }

        public string FileName
        {
            get { return _part.FileName; }
        }

        /// <summary>
        /// The decoded content; null until downloaded.
        /// </summary>
        public byte[] FileData { get; private set; }

        public bool Downloaded
        {
            get { return FileData != null; }
        }

        public void Download()
        {
            using (var stream = new MemoryStream())
            {
                _part.Content.DecodeTo(stream);
                FileData = stream.ToArray();
            }
        }
    }
}
