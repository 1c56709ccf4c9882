namespace CALRIBEX.TELRARA.Config.Messaging
{
    /// <summary>
    /// The messaging settings in the working directory (Messaging.xml): the send limits per
    /// recipient domain that the outbox flush keeps to.
    /// </summary>
    public class Messaging
    {
        public Messaging()
        {
            SendLimit = new SendLimit();
        }

        public SendLimit SendLimit { get; set; }
    }
}
