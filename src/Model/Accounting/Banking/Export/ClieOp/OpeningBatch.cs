using CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Resource;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    /// <summary>
    /// Record 10 opens a batch with transaction group, sending account, batch order number and
    /// currency.
    /// </summary>
    internal class OpeningBatch : Record
    {
        //01 	RECORDCODE 		9(004) 	010
        private readonly Field _recordcode = new Field(FieldType.Type9, 4, 10);
        //05 	VARIANTCODE 	 	X(001) 	B
        private readonly Field _variantcode = new Field(FieldType.TypeX, 1, "B");
        //06 	TRANSACTGRP 	 	X(002)
        private Field _transactiongroup = new Field(FieldType.TypeX, 2);
        //08 	BANKACCFROM 		9(010) 	ClieOp-check
        private Field _bankaccountfrom = new Field(FieldType.Type9, 10);
        //18 	BATCHORDNUM 		9(004) 	0001 - 9999
        private Field _batchordernumber = new Field(FieldType.Type9, 4);
        //22 	CURRENCY 	 	X(003) 	ISO 4217
        private Field _currency = new Field(FieldType.TypeX, 3);
        //25 	FILLER 		X(026)
        // ReSharper disable once UnaccessedField.Local
        private readonly Field _filler = new Field(FieldType.TypeX, 26, string.Empty);

        #region public properties

        // ReSharper disable once InconsistentNaming
        internal string Currency
        {
            get { return (string) _currency.Value; }
            set { _currency.Value = value; }
        }

        // ReSharper disable once InconsistentNaming
        internal long BatchOrderNumber
        {
            // The batch order number fills four digits, so the commented range is 0001 to 9999.
            get { return (long) _batchordernumber.Value; }
            set { _batchordernumber.Value = value; }
        }

        // ReSharper disable once InconsistentNaming
        internal long BankAccountFrom
        {
            // The account is written as a ten-digit zero-padded number.
            get { return (long) _bankaccountfrom.Value; }
            set { _bankaccountfrom.Value = value; }
        }

        // ReSharper disable once InconsistentNaming
        internal string Transactiegroep
        {
            get { return (string) _transactiongroup.Value; }
            set { _transactiongroup.Value = value; }
        }

        #endregion

        internal new string ToString()
        {
            // Fields are written in the position order 01, 05, 06, 08, 18, 22 and 25 from the
            // comments above.
            return string.Format(Utillity.ClieOp.Resource.ClieOp.LineFormatIncludingNewLine,
                (_recordcode + _variantcode + _transactiongroup + _bankaccountfrom + _batchordernumber + _currency +
                 _filler));
        }
    }
}
