/*
 * A disposable channel that sends one notification per call and reports the result through a
 * callback.
 */
using System;

namespace CALRIBEX.TELRARA.Notification.Core
{
	public interface IPushChannel : IDisposable
	{
		void SendNotification(INotification notification, SendNotificationCallbackDelegate callback);
	}
}
