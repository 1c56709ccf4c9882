/*
 * A notification with a free-form Tag, a QueuedCount, an enqueue time and a check of its device
 * registration ID.
 */
using System;

namespace CALRIBEX.TELRARA.Notification.Core
{
	public interface INotification
	{
		object Tag { get; set; }
		int QueuedCount { get; set; }
		bool IsValidDeviceRegistrationId();
		DateTime EnqueuedTimestamp { get; set; }
	}
}
