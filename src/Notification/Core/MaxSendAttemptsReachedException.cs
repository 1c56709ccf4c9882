/*
 * Exception signalling that the maximum number of send attempts was reached, with a fixed message.
 */
using System;

namespace CALRIBEX.TELRARA.Notification.Core
{
    public class MaxSendAttemptsReachedException : Exception
    {
        
        public MaxSendAttemptsReachedException()
            : base("The maximum number of Send attempts to send the notification was reached!")
        { }
    }
}
