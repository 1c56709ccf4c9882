/*
 * Whether a push channel is created (0) or destroyed (1) when the channel count is scaled.
 */
namespace CALRIBEX.TELRARA.Notification.Core
{
	public enum ChannelScaleAction
	{
		Create = 0,
		Destroy = 1
	}
}
