/*
 * Formats a description record, code 160 variant A, with a 32-character description field followed
 * by 13 filler characters.
 */
using Resource=CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Resource.ClieOp;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    class Description : Record
    {
        internal string ShortDescription { get { return (string)_description.Value; } set { _description.Value = value; } }

        private readonly Field _filler = new Field(FieldType.TypeX, 13, string.Empty);
        private Field _description = new Field(FieldType.TypeX, 32);

        private readonly Field _recordcode = new Field(FieldType.Type9, 4, 160);
        private readonly Field _variantcode = new Field(FieldType.TypeX, 1, "A");

        internal string ToString()
        {
            // Joined as code, variant, description and filler into one line in the resource line
            // format.
            return string.Format(Resource.LineFormatIncludingNewLine, _recordcode + _variantcode + _description + _filler);
        }
    }
}
