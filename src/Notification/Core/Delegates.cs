/*
 * Event signatures for the push notification service; each takes the sender first, followed by the
 * channel, notification, subscription IDs, result or exception it reports.
 */
using System;

namespace CALRIBEX.TELRARA.Notification.Core
{
	public delegate void ChannelCreatedDelegate(object sender, IPushChannel pushChannel);
	public delegate void ChannelDestroyedDelegate(object sender);
	public delegate void ChannelExceptionDelegate(object sender, IPushChannel pushChannel, Exception error);
	/// <summary>
	/// Passes both the old and the new subscription ID, along with the related notification.
	/// </summary>
	public delegate void DeviceSubscriptionChangedDelegate(object sender, string oldSubscriptionId, string newSubscriptionId, INotification notification);
	/// <summary>
	/// Passes the expired subscription ID and its expiration time, which the parameter name marks
	/// as UTC.
	/// </summary>
	public delegate void DeviceSubscriptionExpiredDelegate(object sender, string expiredSubscriptionId, DateTime expirationDateUtc, INotification notification);
	public delegate void NotificationFailedDelegate(object sender, INotification notification, Exception error);
	public delegate void NotificationRequeueDelegate(object sender, NotificationRequeueEventArgs e);
	public delegate void NotificationSentDelegate(object sender, INotification notification);
	public delegate void PushChannelExceptionDelegate(object sender, Exception ex);
	public delegate void SendNotificationCallbackDelegate(object sender, SendNotificationResult result);
	public delegate void ServiceExceptionDelegate(object sender, Exception error);
}
