using CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Resource;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    /// <summary>
    /// Record 20 holds one fixed description line of 32 characters, padded out with filler.
    /// </summary>
    internal class FixedDescription : Record
    {
        //01 	RECORDCODE 		9(004)
        private readonly Field _recordcode = new Field(FieldType.Type9, 4, 20);
        //05 	VARIANTCODE 	 	X(001) 	A
        private readonly Field _variantcode = new Field(FieldType.TypeX, 1, "A");
        //06 	FIXEDDESCRIP 	 	X(32)
        private Field _fixeddescription = new Field(FieldType.TypeX, 32);
        //44 	FILLER 		X(013)
        // ReSharper disable once UnaccessedField.Local
        private readonly Field _filler = new Field(FieldType.TypeX, 13, string.Empty);

        #region public properties

        // ReSharper disable once InconsistentNaming
        internal string ShortFixedDescription
        {
            get { return (string) _fixeddescription.Value; }
            set { _fixeddescription.Value = value; }
        }

        #endregion

        #region Methods

        internal new string ToString()
        {
            // Field order here sets the record layout, so it must follow the position comments
            // above each field.
            return string.Format(Utillity.ClieOp.Resource.ClieOp.LineFormatIncludingNewLine,
                (_recordcode + _variantcode + _fixeddescription + _filler));
        }

        #endregion
    }
}
