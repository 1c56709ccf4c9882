using CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Resource;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    /// <summary>
    /// Record 30 describes the client: name/address code, requested process date, client name and
    /// test flag.
    /// </summary>
    internal class OfClient : Record
    {
        //01 	RECORDCODE 		9(004) 	030
        private readonly Field _recordcode = new Field(FieldType.Type9, 4, 30);
        //05 	VARIANTCODE 	 	X(001) 	B
        private readonly Field _variantcode = new Field(FieldType.TypeX, 1, "B");
        //06 	NAWCODE 		9(001) 	1, 2, 3 of 9
        private Field _nawcode = new Field(FieldType.Type9, 1);
        //07 	REQUDATE 		9(006) 	DATUM tt/mm/jj
        private Field _requiredprocessdate = new Field(FieldType.Type9, 6);
        //13 	NAMEOFCLIENT 	 	X(035) 	naam, achternaam
        private Field _nameofclient = new Field(FieldType.TypeX, 35);
        //48 	TESTCODE 		X(01) 	T of blank
        private Field _testcode = new Field(FieldType.TypeX, 1);
        //49 	FILLER 		X(002)
        // ReSharper disable once UnaccessedField.Local
        private readonly Field _filler = new Field(FieldType.TypeX, 2, string.Empty);

        #region public properties

        // ReSharper disable once InconsistentNaming
        internal long RequiredProcessDate
        {
            // The date is kept as a six-digit number, such as the value produced by ClieOpDatum.
            get { return (long) _requiredprocessdate.Value; }
            set { _requiredprocessdate.Value = value; }
        }

        internal string Name
        {
            get { return (string) _nameofclient.Value; }
            set { _nameofclient.Value = value; }
        }

        // ReSharper disable once InconsistentNaming
        internal long NAWCode
        {
            get { return (long) _nawcode.Value; }
            set { _nawcode.Value = value; }
        }

        internal string TestCode
        {
            get { return (string) _testcode.Value; }
            set { _testcode.Value = value; }
        }

        #endregion

        /// <summary>
        /// Concatenation order matches the positions 01, 05, 06, 07, 13, 48 and 49 in the field
        /// comments.
        /// </summary>
        internal new string ToString()
        {
            return string.Format(Utillity.ClieOp.Resource.ClieOp.LineFormatIncludingNewLine,
                (_recordcode + _variantcode + _nawcode + _requiredprocessdate + _nameofclient + _testcode + _filler));
        }
    }
}
