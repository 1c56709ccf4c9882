using System;

namespace CALRIBEX.TELRARA.Notification.Core
{
	/// <summary>
	/// A notification that goes back into the queue, and why.
	/// </summary>
	public class NotificationRequeueEventArgs : EventArgs
	{
		public NotificationRequeueEventArgs(INotification notification, Exception requeueCause)
		{
			Notification = notification;
			RequeueCause = requeueCause;
		}

		public INotification Notification { get; private set; }

		public Exception RequeueCause { get; private set; }
	}
}
