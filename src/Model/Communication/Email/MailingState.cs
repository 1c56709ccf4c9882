/*
 * State of a whole mailing; besides the message states it adds Sending, Processed, UnAuthorized
 * and InvalidTemplate.
 */
namespace CALRIBEX.TELRARA.Model.Communication.Email
{
    public enum MailingState
    {
        Queued,
        Sending,
        Processed,
        Failed,
        UnAuthorized,
        Cancelled,
        InvalidTemplate
    }
}
