namespace CALRIBEX.TELRARA.Net.Mail.IMAP
{
    public class ClientBehavior
    {
        /// <summary>
        /// When set, a folder is examined (opened read-only, so its message count is known) as soon
        /// as it is looked up.
        /// </summary>
        public bool ExamineFolders { get; set; }
    }
}
