/*
 * Delivery state of a single mail message; Queued is 0 and the default.
 */
namespace CALRIBEX.TELRARA.Model.Communication.Email
{
    public enum MailMessageState
    {
        Queued,
        Sent,
        Failed,
        Cancelled
    }
}
