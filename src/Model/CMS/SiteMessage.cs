using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CMS
{
	/// <summary>Represents a message sends following the ContactRequest</summary>
	[PersistedEntity, Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,25](8,25)")]
	[DeniedPermissions(AuthorizationLevel.Insert)]
	public class SiteMessage : StorableObject, IAttachmentStore
	{
		/// <summary>Sends a reply to the current message</summary>
		[ModelMethod]
		public virtual void SendReply([PropertyContext("HtmlBasic")]string message)
		{
			// The reply is stored and the status set before saving, so both changes persist
			// together in one save.
			this.Reply = message;
			this.Status = SiteMessageStatus.Replied;
			EntityHelper.Save(this);
		}

		/// <summary>Adds the current message to the FAQ section</summary>
		[ModelMethod]
		public virtual void AddToFAQ()
		{
			// The FAQ entry copies Subject, Message and Reply as they are; before a reply is sent
			// Answer is whatever Reply holds, although FAQItem marks Answer as required.
			var faqItem = new FAQItem()
			{
				Title = this.Subject,
				Question = this.Message,
				Answer = this.Reply
			};
			// A new FAQ entry is saved on every call, so calling this twice for the same message
			// creates two entries.
			EntityHelper.Save(faqItem);
		}

		/// <summary>Gets or sets the status of the message</summary>
		[PersistedState, DeniedPermissions(AuthorizationLevel.Mutate)]
		public virtual SiteMessageStatus Status { get; set; }

		/// <summary>Gets or sets the message subject</summary>
		[PersistedState, DefaultOutput, DeniedPermissions(AuthorizationLevel.Update)]
		public virtual string Subject { get; set; }

		/// <summary>Gets or sets the site visitor who sent the message</summary>
		[PersistedState, DefaultOutput, DynamicEnumerator, DeniedPermissions(AuthorizationLevel.Update)]
		public virtual ISiteVisitor Sender { get; set; }

		/// <summary>Gets or sets the message</summary>
		[PersistedProperty(Length = 8000), PropertyContext("HtmlBasic"), DeniedPermissions(AuthorizationLevel.Update)]
		public virtual string Message { get; set; }

		/// <summary>Gets or sets the reply to the message</summary>
		[PersistedProperty(Length = 8000), PropertyContext("HtmlBasic"), DeniedPermissions(AuthorizationLevel.Update)]
		public virtual string Reply { get; set; }

		/// <summary>Gets the string representation of the specified entity</summary>
		/// <returns>The string representation of the specified entity</returns>
		public override string ToString()
		{
			// Only New and Replied have text; any other status yields null, which callers that
			// display the entity must handle.
			switch (this.Status)
			{
				case SiteMessageStatus.New: return string.Format("Niet beantwoord bericht van '{0}'", this.Sender);
				case SiteMessageStatus.Replied: return string.Format("Beantwoord bericht van '{0}'", this.Sender);
				default: return null;
			}
		}
	}
}
