/*
 * Formats the batch closing record, code 9990 variant A, with the batch's post count and its
 * amount and account-number totals, which Batch.ToString fills from its running sums.
 */
using Resource=CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Resource.ClieOp;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    class ClosingBatch : Record
    {
        private Field _numberofposts = new Field(FieldType.Type9, 7);
        private readonly Field _filler = new Field(FieldType.TypeX, 10, string.Empty);

        private readonly Field _recordcode = new Field(FieldType.Type9, 4, 9990);
        private Field _amounttotal = new Field(FieldType.Type9, 18);
        private Field _amounttotalaccountnumbers = new Field(FieldType.Type9, 10);
        private readonly Field _variantcode = new Field(FieldType.TypeX, 1, "A");

        internal long NumberOfPosts { get { return (long)_numberofposts.Value; } set { _numberofposts.Value = value; } }
        internal long AmountTotal { get { return (long)_amounttotal.Value; } set { _amounttotal.Value = value; } }
        internal long AmountTotalOfAccountNumbers { get { return (long)_amounttotalaccountnumbers.Value; } set { _amounttotalaccountnumbers.Value = value; } }

        internal string ToString()
        {
            // The output order is code, variant, amount total, account total, post count and
            // filler, which differs from declaration order; the widths are 18, 10 and 7 digits.
            return string.Format(Resource.LineFormatIncludingNewLine, _recordcode + _variantcode + _amounttotal + _amounttotalaccountnumbers + _numberofposts + _filler);
        }
    }
}
