/*
 * Formats the fixed last record of a ClieOp file: code 9999, variant A and 45 filler characters,
 * appended by File.ToString after all batches.
 */
using Resource=CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Resource.ClieOp;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    class ClosingFile : Record
    {
        private readonly Field _filler = new Field(FieldType.TypeX, 45, string.Empty);
        private readonly Field _recordcode = new Field(FieldType.Type9, 4, 9999);
        private readonly Field _variantcode = new Field(FieldType.TypeX, 1, "A");

        internal string ToString()
        {
            return string.Format(Resource.LineFormatIncludingNewLine, _recordcode + _variantcode + _filler);
        }
    }
}
