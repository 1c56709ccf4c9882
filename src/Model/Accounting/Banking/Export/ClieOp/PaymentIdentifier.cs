using System;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    /// <summary>
    /// Record 150 holds a 16-character payment reference followed by filler.
    /// </summary>
    internal class PaymentIdentifier : Record
    {
        //01 	RECORDCODE 		9(004) 	150
        private readonly Field _recordcode = new Field(FieldType.Type9, 4, 150);
        //05 	VARIANTCODE 	 	X(001) 	A
        private readonly Field _variantcode = new Field(FieldType.TypeX, 1, "A");
        //06 	REFERENCE 		X(16)
        private Field _reference = new Field(FieldType.TypeX, 16);
        //22 	FILLER 		X(029)
        // ReSharper disable once UnaccessedField.Local
        private readonly Field _filler = new Field(FieldType.TypeX, 29, String.Empty);

        #region public properties

        // ReSharper disable once InconsistentNaming
        internal string Reference
        {
            get { return (string) _reference.Value; }
            set { _reference.Value = value; }
        }

        #endregion

        // ReSharper disable once InconsistentNaming
        internal new string ToString()
        {
            // The reference sits between the codes and the filler, so its width fixes where the
            // filler starts.
            return string.Format(Utillity.ClieOp.Resource.ClieOp.LineFormatIncludingNewLine,
                (_recordcode + _variantcode + _reference + _filler));
        }
    }
}
