/*
 * Messaging provider: sends either plain text or a vCard to one address, and reports through
 * IsConfigured whether it is configured.
 */
using CALRIBEX.TELRARA.Serialization.vCard;

namespace CALRIBEX.TELRARA.Model.Communication
{
    public interface IMessagingProvider
    {
        void Send(string toAddress, string message);
        void Send(string toAddress, VCard vCard);

        bool IsConfigured { get; }
    }
}
