namespace CALRIBEX.TELRARA.Model.Communication {
	/// <summary>
	/// This class can contain a communication 
	/// channel and the destination address.
	/// </summary>
	public class CommunicationMethod {
		/// <summary>
		/// This field determines the communication channel (email, mail, phone).
		/// </summary>
		public IMessagingProvider Method { get; set; }

		/// <summary>
		/// This field contains a destination.
		/// </summary>
		public string Address { get; set; }
	}
}
