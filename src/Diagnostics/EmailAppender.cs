using log4net.Appender;
using log4net.Core;
using CALRIBEX.TELRARA.Model.Communication.Email;

namespace CALRIBEX.TELRARA.Diagnostics
{
    using System;
    using global::log4net.Appender;

    /// <summary>
    /// Critical events are mailed with a fixed subject and the rendered message as the body.
    /// </summary>
    public class EmailAppender : AppenderSkeleton
    {
        public string EmailAddress { get; set; }

        protected override void Append(LoggingEvent loggingEvent)
        {
            // A configured address takes precedence; with neither set, the event is dropped
            // without error.
            if (!String.IsNullOrEmpty(EmailAddress))
            {
                MailService.Send(EmailAddress, "A critical event log", loggingEvent.RenderedMessage);
            }
            else if (!String.IsNullOrEmpty(Application.Configuration.Administrator.Email))
            {
                MailService.Send(Application.Configuration.Administrator.Email, "A critical event log", loggingEvent.RenderedMessage);
            }
        }
    }
}
