using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Resources;
using CALRIBEX.TELRARA.Serialization.vCard;

namespace CALRIBEX.TELRARA.Model.Communication {
	/// <summary>
	/// This static class provides
	/// messaging services for all contactable objects.
	/// </summary>
	public static class MessagingService {
		/// <summary>
		/// Send instructs the specified messagingProvider 
		/// to send the <paramref name="message"/> to <paramref name="toAddress"/>
		/// using the institutes default message sender address.
		/// </summary>
		/// <param name="messagingProvider">The messaging provider.</param>
		/// <param name="toAddress">The destination address.</param>
		/// <param name="message">The message.</param>
		/// <exception cref="ConfigurationException">Thrown when the specified messaging provider is not configured correctly.</exception>
		public static void Send(IMessagingProvider messagingProvider, string toAddress, string message) {
			// Checked before sending so an unconfigured provider fails with a
			// ConfigurationException instead of inside the provider.
			if (!messagingProvider.IsConfigured) {
				throw new ConfigurationException(string.Format(ExceptionMessage.MessagingProviderNotConfigured, messagingProvider));
			}

			// The trace is written only after Send returns, so a failed send leaves no log entry.
			messagingProvider.Send(toAddress, message);
			Logging.TraceInformation(typeof(MessagingService),"Message sent to {0}", toAddress);
		}

		/// <summary>
		/// Send instructs the specified messagingProvider 
		/// to send the <paramref name="vCard"/> to <paramref name="toAddress"/>
		/// using the institutes default message sender address.
		/// </summary>
		/// <param name="messagingProvider">The messaging provider.</param>
		/// <param name="toAddress">The destination address.</param>
		/// <param name="vCard">The message.</param>
		/// <exception cref="ConfigurationException">Thrown when the specified messaging provider is not configured correctly.</exception>
		public static void Send(IMessagingProvider messagingProvider, string toAddress, VCard vCard) {
			// Same configuration guard as the text overload.
			if (!messagingProvider.IsConfigured) {
				throw new ConfigurationException(string.Format(ExceptionMessage.MessagingProviderNotConfigured, messagingProvider));
			}

			messagingProvider.Send(toAddress, vCard);
			Logging.TraceInformation(typeof(MessagingService), "VCard sent to {0}", toAddress);
		}
	}
}
