using System;
using System.Collections.Generic;
using System.Text;
using CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp;
using ClieOp_Resource = CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Resource.ClieOp;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    // CALRIBEX.TELRARA.Utility (KeyGenerator) would otherwise capture the name.
    using Utility = CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Utility;

    [Serializable]
    public class Post
    {
        private readonly string _paymentreference;
        private readonly string _beneficiary;
        private readonly string _nameofclient;
        private readonly List<string> _descriptions;
        private readonly string _transactiontype;

        private static readonly System.Globalization.CultureInfo Ci =
            System.Globalization.CultureInfo.InvariantCulture;

        public enum PaymentType
        {
            DirectDebit = 0,
            CreditorBusinessPayment = 1,
            SalaryBusinessPayment = 2
        }
        /// <summary>
        /// Constructor for Direct Debit Transaction Post
        /// </summary>
        /// <param name="amountineuros">The amount that is deducted from the account of the client</param>
        /// <param name="bankaccountofclient">The bankaccount-number that the money is deducted from</param>
        /// <param name="nameofclient">The name of the account houlder of the client</param>
        /// <param name="paymentreference">The payment reference of the transaction</param>
        public Post(decimal amountineuros, long bankaccountofclient, string nameofclient, string paymentreference)
        {
            _beneficiary = string.Empty;
            _nameofclient = string.Empty;
            _descriptions = new List<string>();
            PostPaymentType = PaymentType.DirectDebit;
            AmountInEuros = amountineuros;
            BankAccountOfClient = bankaccountofclient;

            // Account numbers shorter than nine digits skip the validity check and keep the client
            // name; numbers of nine digits or more must pass the check and leave the name empty.
            if (BankAccountOfClient.ToString(Ci).Length < 9)
            {
                _nameofclient = nameofclient;
            }
            else if (Utility.IsValidBankAccount(BankAccountOfClient) != BankAccountCheckStatus.Valid)
            {
                throw new ArgumentOutOfRangeException("rekeningnummerbetaler",
                                                      string.Format(Ci, ClieOp_Resource.InvalidAccountNumber0,BankAccountOfClient));
            }

            // The transaction code depends on whether the name was kept, which happens only for
            // the short account numbers above.
            if (string.IsNullOrEmpty(_nameofclient))
            {
                _transactiontype = ClieOp_Resource.TransactionCodeWhenNameIsEmpty;
            }
            else
            {
                _transactiontype = ClieOp_Resource.TransactionCodeWhenNameIsNotEmpty;
            }
            _paymentreference = paymentreference;
        }

        /// <summary>
        /// Constructor for Creditor Transaction Post and Salary Payment Transaction Posts
        /// </summary>
        /// <param name="amountineuros">The amount that is transfered</param>
        /// <param name="bankaccountto">The bankaccount-number that the money is transfered to</param>
        /// <param name="nameto">The name of the bankaccount that the money is transfered to</param>
        /// <param name="paymentreference">The payment reference of the transaction</param>
        /// <param name="paymenttype">Enumeration of type <see cref="PaymentType"/></param>
        public Post(decimal amountineuros, long bankaccountto, string nameto, string paymentreference,
                    PaymentType paymenttype)
        {
            _beneficiary = string.Empty;
            _nameofclient = string.Empty;
            _descriptions = new List<string>();
            // Direct debits must use the four-argument constructor, which sets the client account
            // and its own transaction codes.
            if (paymenttype == PaymentType.DirectDebit)
            {
                throw new ArgumentOutOfRangeException("paymenttype",
                                                      ClieOp_Resource.DoNotUseThisConstructorForDirectDebitTransactions
                    );
            }
            PostPaymentType = paymenttype;
            AmountInEuros = amountineuros;

            BankAccountTo = bankaccountto;

            // Same rule as for the client account: a short number keeps the beneficiary name, a
            // long number is checked and the name stays empty.
            if (BankAccountTo.ToString(Ci).Length < 9)
            {
                _beneficiary = nameto;
            }
            else if (Utility.IsValidBankAccount(BankAccountTo) != BankAccountCheckStatus.Valid)
            {
                throw new ArgumentOutOfRangeException("bankaccountto",
                                                      string.Format(Ci, ClieOp_Resource.InvalidAccountNumber0, BankAccountTo)
                    );
            }

            // Codes 0000 and 0003 mark a transaction that carries a name, and 0005 and 0008 one
            // that does not. HasNameRecord relies on these exact strings to decide whether a
            // name record follows.
            if (PostPaymentType == PaymentType.CreditorBusinessPayment)
                _transactiontype = string.IsNullOrEmpty(_beneficiary) ? "0005" : "0000";
            else
                _transactiontype = string.IsNullOrEmpty(_beneficiary) ? "0008" : "0003";

            _paymentreference = paymentreference;
        }

        public void AddDescription(string description)
        {
            // At most four description lines are kept; adding a fifth throws and leaves the list
            // unchanged.
            if (_descriptions.Count >= 4)
            {
                throw new ArgumentException(ClieOp_Resource.CanNotAddDescriptionMaximumIsFourDescriptions);
            }
            _descriptions.Add(description);
        }

        /// <summary>
        /// Resturns a Post as a string
        /// </summary>
        /// <returns></returns>
        public string ToString()
        {
            StringBuilder strbld = new StringBuilder();
            // In a direct debit BankAccountTo is never set and is written as zero; in the other
            // payments BankAccountOfClient is written as zero.
            Transaction t = new Transaction
            {
                TransactionType = _transactiontype,
                Amount = Amount,
                BankAccountOfClient = BankAccountOfClient,
                BankAccountBeneficairy = BankAccountTo
            };
            strbld.Append(t.ToString());
            // The name record goes right after the transaction record and before the reference
            // record, so the order of the appends below must stay as it is.
            if (HasNameRecord)
            {
                //Only transaction 0000, 0003 and 1002 can have the From or ClientName record
                strbld.Append(
                    PostPaymentType == PaymentType.DirectDebit
                    ? new From { Name = _nameofclient }.ToString()
                    : new ClientName { Name = _beneficiary }.ToString());

            }
            PaymentIdentifier paymentIdentifier = new PaymentIdentifier
            {
                Reference = _paymentreference
            };
            strbld.Append(paymentIdentifier.ToString());
            // One description record is written for each stored line, in the order the lines were
            // added.
            foreach (string s in Descriptions)
            {
                Description description = new Description
                {
                    ShortDescription = s
                };
                strbld.Append(description.ToString());
            }
            return strbld.ToString();
        }

        internal long Amount
        {
            // Rounds to whole cents before scaling, so the result is an exact count of cents, e.g.
            // 12.345m rounds to 12.34m (banker's rounding) and gives 1234. A negative amount gives
            // a negative count.
            get { return (long)(Math.Round(AmountInEuros, 2) * 100); }
        }

        public decimal AmountInEuros
        {
            get; set;
        }

        /// <summary>
        /// The list itself is returned, so callers can add to it directly and bypass the four-line
        /// limit in AddDescription.
        /// </summary>
        public IList<string> Descriptions
        {
            get { return _descriptions; }
        }

        public PaymentType PostPaymentType
        {
            get; private set;
        }

        internal long BankAccountTo
        {
            get; set;
        }

        internal long BankAccountOfClient
        {
            get;
            set;
        }

        /// <summary>
        /// True only for the codes that carry a name record.
        /// </summary>
        private bool HasNameRecord
        {
            get
            {
                return _transactiontype == "0000" || _transactiontype == "0003" || _transactiontype == "1002";
            }
        }
    }

    internal class Transaction : Record
    {
        /// <summary>
        /// Twelve-digit numeric field holding the amount in cents.
        /// </summary>
        private Field _amount = new Field(FieldType.Type9, 12);
        private readonly Field _filler = new Field(FieldType.TypeX, 9, string.Empty);
        /// <summary>
        /// Fixed record code 100 and variant A open every transaction line.
        /// </summary>
        private readonly Field _recordcode = new Field(FieldType.Type9, 4, 100);
        private Field _bankaccountbeneficiary = new Field(FieldType.Type9, 10);
        private Field _bankaccountofclient = new Field(FieldType.Type9, 10);
        private Field _transactiontype = new Field(FieldType.TypeX, 4);
        private readonly Field _variantcode = new Field(FieldType.TypeX, 1, "A");
        internal string ToString()
        {
            // Fields are joined in fixed-width order, and the resource format adds the line
            // ending; changing this order changes the record layout.
            return
                string.Format(ClieOp_Resource.LineFormatIncludingNewLine,
                    _recordcode + _variantcode + _transactiontype + _amount + _bankaccountofclient + _bankaccountbeneficiary +
                    _filler);
        }

        internal long Amount
        {
            get { return (long)_amount.Value; }
            set { _amount.Value = value; }
        }

        internal long BankAccountBeneficairy
        {
            get { return (long)_bankaccountbeneficiary.Value; }
            set { _bankaccountbeneficiary.Value = value; }
        }

        internal long BankAccountOfClient
        {
            get { return (long)_bankaccountofclient.Value; }
            set { _bankaccountofclient.Value = value; }
        }

        internal string TransactionType
        {
            get { return (string)_transactiontype.Value; }
            set { _transactiontype.Value = value; }
        }
    }
}
