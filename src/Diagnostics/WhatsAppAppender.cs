using log4net;
using log4net.Appender;
using log4net.Core;

namespace CALRIBEX.TELRARA.Diagnostics
{
    /// <summary>
    /// log4net appender that forwards each event as a WhatsApp message.
    /// </summary>
    public class WhatsAppAppender : AppenderSkeleton
    {
        public string PhoneNumber { get; set; }

        protected override void Append(LoggingEvent loggingEvent)
        {
            // Null or empty number sends nothing; RenderedMessage only is sent, so layout and
            // exception text are not included.
            if (!string.IsNullOrEmpty(this.PhoneNumber))
            {
                CALRIBEX.TELRARA.Model.Communication.MessagingService.Send(CALRIBEX.TELRARA.Model.Communication.MessagingProvider.WhatsApp, this.PhoneNumber, loggingEvent.RenderedMessage);
            }
        }
    }
}
