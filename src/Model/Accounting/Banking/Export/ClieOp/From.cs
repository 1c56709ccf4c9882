namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    /// <summary>
    /// Record 110 carries the payer name in 35 characters after the record and variant codes.
    /// </summary>
    internal class From : Record

    {
        //01 	RECORDCODE 		9(004) 	110
        private readonly Field _recordcode = new Field(FieldType.Type9, 4, 110);
        //05 	VARIANTCODE 	 	X(001) 	B
        private readonly Field _variantcode = new Field(FieldType.TypeX, 1, "B");
        //06 	NAMEBENEF 			X(035)
        private Field _naambetaler = new Field(FieldType.TypeX, 35);
        //41 	FILLER 		X(010)
        // ReSharper disable once UnaccessedField.Local
        private readonly Field _filler = new Field(FieldType.TypeX, 10, string.Empty);

        #region public property

        // ReSharper disable once InconsistentNaming
        internal string Name
        {
            get { return (string) _naambetaler.Value; }
            set { _naambetaler.Value = value; }
        }

        #endregion

        internal new string ToString()
        {
            // The fields are joined in file-position order; changing this order shifts every
            // column after it.
            return string.Format(Utillity.ClieOp.Resource.ClieOp.LineFormatIncludingNewLine,
                (_recordcode + _variantcode + _naambetaler + _filler));
        }
    }
}
