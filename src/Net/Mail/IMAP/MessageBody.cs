namespace CALRIBEX.TELRARA.Net.Mail.IMAP
{
    public class MessageBody
    {
        internal MessageBody(string html, string text)
        {
            Html = html;
            Text = text;
        }

        public string Html { get; private set; }

        public string Text { get; private set; }

        /// <summary>
        /// HasHtml and HasText treat null and empty alike, since either part may be missing.
        /// </summary>
        public bool HasHtml
        {
            get { return !string.IsNullOrEmpty(Html); }
        }

        public bool HasText
        {
            get { return !string.IsNullOrEmpty(Text); }
        }
    }
}
