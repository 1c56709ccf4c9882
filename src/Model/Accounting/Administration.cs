using System.Runtime.CompilerServices;
using CALRIBEX.TELRARA.Model.Accounting.Banking;
using CALRIBEX.TELRARA.Model.Accounting.Daybook;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.CRM;
using CALRIBEX.TELRARA.Model.Accounting.LedgerAccount;
using System.Linq;
using NHibernate.Linq;

namespace CALRIBEX.TELRARA.Model.Accounting {
	/// <summary>
	/// Administration entity.
    /// Note that this Administration will NOT be persisted as such. All values will be saved where they reside, but will be loaded as an Administration. 
    /// This was needed due to the fact that in the original implementation a second schedular service was required that could run the MD-framework but not NHibernate.
    /// It was decided to do it this way, as it would be unnecesarry to implement all these Administration fields again even though they are all more or less simple references.
	/// </summary>
    [PersistedEntity]
    [ModuleItem("Module_Administration", SubModuleName = "Module_Accounting")]
	public class Administration : TitleDescriptionItem
	{
        /// <summary>
        /// Active Administration
        /// </summary>
        public static Administration Current
        {
            get
            {
                // Returns the first Administration found, or null when none exists yet; nothing
                // orders the query, so if several exist, which one comes back is not fixed.
                return EntityStore.Query<Administration>().Select(i => i).FirstOrDefault();
            }
        }
        /// <summary>
        /// Entity that contains the balance ledgers information.
        /// </summary>
        [PersistedState]
        public virtual LedgerAccountInformation LedgerAccounts { get; set; }

        /// <summary>
        /// Entity that contains general information of this organisation.
        /// </summary>
        [PersistedState]
        public virtual OrganisationInformation Organisation { get; set; }

        /// <summary>
        /// Vat Creditor, this creditor will be used to balance Vat.
        /// </summary>
        [PersistedState, DynamicEnumerator]
        public virtual ICreditor VatCreditor
        {
            // Used by VatReport.BookVat as the creditor on the VAT postings, so it must be set
            // before VAT is booked.
            get;
            set;
        }

        /// <summary>
        /// Builds a default administration. Creates a new BankAccount and inserts it.
        /// </summary>
        /// <param name="name">Name of this administration</param>
        /// <param name="accountNumber">Account number of the Bank Account</param>
        [GlobalModelMethod]
        public static void CreateAdministration(string name, string accountNumber)
        {
            // The VAT rates and the tax client are saved before the administration; calling this
            // again fails on the unique codes, because nothing checks for existing records.
            EntityHelper.Save(new Vat
            {
                Name = "Laag",
                Code = "Laag",
                Percentage = 6
            });
            
            
            EntityHelper.Save(new Vat
            {
                Name = "Hoog",
                Code = "Hoog",
                Percentage = 21
            });

            // This client becomes the VatCreditor below, so it has to exist before the
            // administration is saved.
            var vatCreditor = new Client { Naam = "Belastingdienst", CreditorNumber = "1235"};
            EntityHelper.Save(vatCreditor);
            
            // The ledger accounts and organisation info are built as one object graph and saved
            // together by the single Save call below.
            Administration administration = new Administration();
            administration.Name = name;
            administration.Code = name;

            administration.LedgerAccounts = new LedgerAccountInformation();
            administration.LedgerAccounts.Creditors = new CreditorLedgerAccount();
            administration.LedgerAccounts.Creditors.Name = "Creditors";

            administration.LedgerAccounts.Debitors = new DebitorLedgerAccount();
            administration.LedgerAccounts.Debitors.Name = "Debitors";

            administration.LedgerAccounts.VATIn = new BalanceSheetAccount();
            administration.LedgerAccounts.VATIn.Name = "BTW in";

            administration.LedgerAccounts.VATOut = new BalanceSheetAccount();
            administration.LedgerAccounts.VATOut.Name = "BTW uit";

            // VATRC is the intermediate account that BookVat moves both the VAT-in and VAT-out
            // balances into.
            administration.LedgerAccounts.VATRC = new TussenRekening { Name = "BTW R/C" };

            administration.VatCreditor = vatCreditor;

            administration.Organisation = new OrganisationInformation();
            administration.Organisation.Name = "Voorbeeld Organisatie";
            administration.Organisation.COCNumber = "00000000";
            administration.Organisation.VATNumber = "000000000 B01";
            administration.Organisation.AddressLine1 = "Voorbeeldweg 1";
            administration.Organisation.AddressLine2 = "1000 AA  Voorbeeldstad";
            // The administration is saved before the sample debitors because both reference it.
            EntityHelper.Save(administration);
            vatCreditor.Administration = administration;
            EntityHelper.Save(vatCreditor);

            // Sample debitors are given a fixed placeholder address.
            var debitor1 = new Client();
            debitor1.Naam = "Jan Voorbeeld";
            debitor1.Administration = administration;
            debitor1.Address = new CALRIBEX.TELRARA.Model.CRM.Address();
            debitor1.Address.Street = "Voorbeeldstraat";
            debitor1.Address.Number = "1";
            debitor1.Address.ZipCode = "1000 AA";
            debitor1.Address.City = "Voorbeeldstad";
            EntityHelper.Save(debitor1);

            var debitor2 = new Client();
            debitor2.Naam = "Kees Voorbeeld";
            debitor2.Administration = administration;
            debitor2.Address = new CALRIBEX.TELRARA.Model.CRM.Address();
            debitor2.Address.Street = "Testlaan";
            debitor2.Address.Number = "2";
            debitor2.Address.ZipCode = "2000 BB";
            debitor2.Address.City = "Testdorp";
            EntityHelper.Save(debitor2);

            // Only the sales, cash and bank daybooks get a ledger account here; the purchase
            // daybook is saved without one.
            EntityHelper.Save(new PurchaseDaybook { Name = "Purchase", Code = "Purchase" });
            EntityHelper.Save(new SalesDaybook { Name = "Sales", Code = "Sales", LedgerAccount = new ProfitLossAccount { Name = "Sales" } });
            EntityHelper.Save(new CashDaybook { Name = "Cash", Code = "Cash", LedgerAccount = new BalanceSheetAccount { Name = "Cash" } });

            // The same steps as CreateBankAccount, except that a new Bank is created here instead
            // of being passed in.
            var bankDaybook = new BankDaybook();
            bankDaybook.Bankaccount = new BankAccount();
            bankDaybook.Bankaccount.Bank = new Bank() { Name = "Permata", Code = "Permata" };
            bankDaybook.Bankaccount.Number = accountNumber;
            // The daybook and its ledger account share the name, for example "Bank account: 123"
            // when accountNumber is 123.
            bankDaybook.Name = string.Format("Bank account: {0}", accountNumber);
            bankDaybook.Code = accountNumber;
            bankDaybook.LedgerAccount = new BalanceSheetAccount();
            bankDaybook.LedgerAccount.Name = string.Format("Bank account: {0}", accountNumber);
            EntityHelper.Save(bankDaybook);
		}


        /// <summary>
        /// Create a new instance of BankAccount
        /// </summary>
        /// <param name="accountnumber"></param>
        [GlobalModelMethod]
        public static void CreateBankAccount([DynamicEnumerator]Bank bank, string accountnumber)
        {
            // The bank is passed in and not created, so it must already exist; a null bank is not
            // rejected here.
            var bankDaybook = new BankDaybook();
            bankDaybook.Bankaccount = new BankAccount();
            bankDaybook.Bankaccount.Bank = bank;
            bankDaybook.Bankaccount.Number = accountnumber;
            bankDaybook.Name = string.Format("Bank account: {0}", accountnumber);
            bankDaybook.Code = accountnumber;
            bankDaybook.LedgerAccount = new BalanceSheetAccount();
            bankDaybook.LedgerAccount.Name = string.Format("Bank account: {0}", accountnumber);
            EntityHelper.Save(bankDaybook);
        }

        /// <summary>
        /// String representation of this administration.
        /// </summary>
        /// <returns></returns>
		public override string ToString() { return Name; }
	}
}
