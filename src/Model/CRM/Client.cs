using System;
using System.Linq;
using CALRIBEX.TELRARA.Model.Accounting;
using CALRIBEX.TELRARA.Model.Accounting.Billing;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Document;

namespace CALRIBEX.TELRARA.Model.CRM
{
	/// <summary>
	/// Customer that acts as both creditor and debitor in accounting.
	/// </summary>
	[Attribute.PersistedEntity]
	[ModuleItem("CRM")]
	[Artwork("http://lib.example/icons/app/person.png")]
	public class Client : DefaultStorableObject, ICreditorExtended, IAccountingContact, IDebitorExtended, IAddressable
	{
		/// <summary>
		/// Display name; ToString returns it, so it is null when unset.
		/// </summary>
		[Attribute.PersistedState]
		[Searchable]
		[DefaultOutput]
		[DefaultSortValue]
		public virtual string Naam { get; set; }

		public override string ToString()
		{
			return Naam;
		}

		#region Implementation of ICreditor

		[Attribute.PersistedState]
		public virtual string CreditorNumber { get; set; }

		#endregion

		#region Implementation of IAddressable

		[Attribute.PersistedState]
		public virtual Address Address { get; set; }

		#region Implementation of IContact

		[Attribute.DynamicEnumerator]
		[PersistedState]
		public virtual Administration Administration { get; set; }

		#endregion
		#endregion

		#region ICreditorExtended

		public virtual IQueryable<OutgoingInvoice> OutgoingInvoices
		{
			// Invoices in which this client is the debitor.
			get { return EntityStore.Query<OutgoingInvoice>().Where(i => i.Debitor == this); }
		}

		public virtual IQueryable<IncomingInvoice> IncomingInvoices
		{
			get { return EntityStore.Query<IncomingInvoice>().Where(i => i.Creditor == this); }
		}

		#endregion

		#region Implementation of IDebitor

		[PersistedState]
		public virtual string DebitorNumber { get; set; }

		#endregion

		#region Implementation of IAccountingContact

		public virtual void SetLetterInfo(ILetter letter)
		{
			// Address must be set; a null Address throws. Example: "Main 12a" and "1234 AB City".
			var street = String.Format("{0} {1}{2}", Address.Street, Address.Number, Address.NumberAddition);
			var city = String.Format("{0} {1}", Address.ZipCode, Address.City);
			letter.SetName(Naam);
			letter.SetAddressLine1(street);
			letter.SetAddressLine2(city);
		}

		#endregion
	}
}
