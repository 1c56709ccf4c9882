using System;
using CALRIBEX.TELRARA.Resources;

namespace CALRIBEX.TELRARA.Model.Communication.Email
{
	/// <summary>
	/// Raised when a specified mail template cant be found.
	/// </summary>
	public class TemplateNotFoundException : TELRARAException
	{
		/// <summary>
		/// The message is kept in a field and returned by the Message override, because the
		/// parameterless and single-string constructors do not pass it to the base class.
		/// </summary>
		private String _message;

		/// <summary>
		/// Initializes a new instance of the <see cref="TemplateNotFoundException"/> class.
		/// </summary>
		public TemplateNotFoundException()
		{
			// The default text comes from the resource messages.
			this._message = ExceptionMessage.MessageTemplateNotFoundException;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TemplateNotFoundException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public TemplateNotFoundException(String message)
		{
			this._message = message;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="TemplateNotFoundException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="innerException">The inner exception.</param>
		public TemplateNotFoundException(String message, Exception innerException) : base(message, innerException)
		{
			this._message = message;
		}

		/// <summary>
		/// Gets the message.
		/// </summary>
		public override String Message
		{
			get
			{
				return _message;
			}
		}
	}
}
