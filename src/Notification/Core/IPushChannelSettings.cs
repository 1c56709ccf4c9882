namespace CALRIBEX.TELRARA.Notification.Core
{
	/// <summary>
	/// The settings a channel factory creates a channel from; each kind of channel has its own.
	/// </summary>
	public interface IPushChannelSettings
	{
	}
}
