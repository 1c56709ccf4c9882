/*
 * Creates a push channel from the given channel settings.
 */
namespace CALRIBEX.TELRARA.Notification.Core
{
	public interface IPushChannelFactory
	{
		IPushChannel CreateChannel(IPushChannelSettings channelSettings);
	}
}
