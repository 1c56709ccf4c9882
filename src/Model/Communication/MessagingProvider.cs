using CALRIBEX.TELRARA.Model.Communication.Email;
using CALRIBEX.TELRARA.Serialization.vCard;

namespace CALRIBEX.TELRARA.Model.Communication {
	/// <summary>
	/// This base class provides an
	/// extensible messaging framework for the TELRARA application.
	/// </summary>
	public abstract class MessagingProvider : IMessagingProvider {
		/// <inheritdoc />
		public abstract void Send(string toAddress, string message);

		/// <inheritdoc />
		public abstract void Send(string toAddress, VCard vCard);

		/// <inheritdoc />
		public abstract bool IsConfigured { get; }

		/// <summary>
		/// Gets the Email messaging provider instance.
		/// </summary>
		public static readonly IMessagingProvider Email = new EmailMessagingProvider();
	}
}
