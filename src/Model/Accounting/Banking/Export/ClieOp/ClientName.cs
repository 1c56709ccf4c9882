/*
 * Formats the client-name record as one line in the resource line format: record code 170, variant
 * B, a 35-character name field and a 10-character filler.
 */
using Resource=CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Resource.ClieOp;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    class ClientName : Record
    {
        private readonly Field _filler = new Field(FieldType.TypeX, 10, string.Empty);
        private Field _clientname = new Field(FieldType.TypeX, 35);

        internal string Name { get { return (string)_clientname.Value; } set { _clientname.Value = value; } }

        private readonly Field _recordcode = new Field(FieldType.Type9, 4, 170);
        private readonly Field _variantcode = new Field(FieldType.TypeX, 1, "B");

        /// <summary>
        /// Fields are joined in record order, not in declaration order.
        /// </summary>
        internal string ToString()
        {
            return string.Format(Resource.LineFormatIncludingNewLine, _recordcode + _variantcode + _clientname + _filler);
        }
    }
}
