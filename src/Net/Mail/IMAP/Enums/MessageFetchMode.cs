namespace CALRIBEX.TELRARA.Net.Mail.IMAP.Enums
{
    /// <summary>
    /// What a download fetches of each message.
    /// </summary>
    public enum MessageFetchMode
    {
        /// <summary>
        /// The client's default: the whole message (headers, bodies and attachments).
        /// </summary>
        ClientDefault = 0
    }
}
