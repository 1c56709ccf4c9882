using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.Communication.Email;
using CALRIBEX.TELRARA.Model.Attribute;
using System.Net.Mail;
using Attribute = CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CRM
{
	/// <summary>
	/// Base for persons; the name fields are required and searchable.
	/// </summary>
	public abstract class Person : DefaultStorableObject, IMailable
	{
		public override string ToString()
		{
			return string.Format("{0} {1}", FirstName, LastName);
		}

		[PersistedState]
		public virtual Gender Gender { get; set; }

		[Required]
		[PersistedState]
		[Searchable]
		public virtual string FirstName { get; set; }

		[Required]
		[PersistedState]
		[Searchable]
		public virtual string LastName { get; set; }

		[PersistedState]
		public virtual Address Address { get; set; }

		[PersistedState]
		public virtual Communication Communication { get; set; }

		/// <summary>
		/// Returns an empty list, never null, when no email is stored.
		/// </summary>
		public virtual IEnumerable<MailAddress> GetEmailAddresses()
		{
			var retval = new List<MailAddress>();
			if (Communication != null && !string.IsNullOrEmpty(Communication.EmailAddress))
				retval.Add(new MailAddress(Communication.EmailAddress));
			return retval;
		}
	}
}
