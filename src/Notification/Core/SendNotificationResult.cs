using System;

namespace CALRIBEX.TELRARA.Notification.Core
{
	/// <summary>
	/// What a channel reports back for one notification; Error is null when it was sent.
	/// </summary>
	public class SendNotificationResult
	{
		public SendNotificationResult(INotification notification, Exception error = null)
		{
			Notification = notification;
			Error = error;
		}

		public INotification Notification { get; private set; }

		public Exception Error { get; private set; }
	}
}
