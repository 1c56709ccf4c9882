/*
 * Push service settings: a channel count, optional auto-scaling up to a maximum, a requeue limit,
 * a send timeout and an idle timeout.
 */
using System;

namespace CALRIBEX.TELRARA.Notification.Core
{
	public interface IPushServiceSettings
	{
		bool AutoScaleChannels { get; set; }
		int MaxAutoScaleChannels { get; set; }
		long MinAvgTimeToScaleChannels { get; set; }
		int Channels { get; set; }
		int MaxNotificationRequeues { get; set; }
		int NotificationSendTimeout { get; set; }
		TimeSpan IdleTimeout { get; set; }
	}
}
