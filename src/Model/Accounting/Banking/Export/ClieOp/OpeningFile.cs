using CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Resource;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    /// <summary>
    /// Record 1 opens the file with creation date, the fixed file name, sender and file
    /// identification and a duplication code.
    /// </summary>
    internal class OpeningFile : Record
    {
        //01 	RECORDCODE 		9(004) 	1
        private readonly Field _recordcode = new Field(FieldType.Type9, 4, 1);
        //05 	VARIANTCODE 	 	X(001) 	A
        private readonly Field _variantcode = new Field(FieldType.TypeX, 1, "A");
        //06 	CREATIONDATE 		9(006)
        private Field _creationdate = new Field(FieldType.Type9, 6);
        //12 	FILENAME 		X(008) 	CLIEOP03
        private readonly Field _filename = new Field(FieldType.TypeX, 8, Utillity.ClieOp.Resource.ClieOp.ClieOpVersionNotation);
        //20 	DUPLICATIONCD 		9(001)
        private Field _duplicationcode = new Field(FieldType.Type9, 1);
        //21 	FILLER 		X(021)
        private readonly Field _filler = new Field(FieldType.TypeX, 21, string.Empty);
        //42 	SENDERIDENT 		X(005)
        // ReSharper disable once InconsistentNaming
        private Field _senderidentification = new Field(FieldType.TypeX, 5);
        /// <summary>
        /// Four characters that follow the sender identification in the output line.
        /// </summary>
        private Field _fileidentification = new Field(FieldType.TypeX, 4);

        #region public properties

        // ReSharper disable once InconsistentNaming
        internal long CreationDate
        {
            get { return (long) _creationdate.Value; }
            set { _creationdate.Value = value; }
        }

        // ReSharper disable once InconsistentNaming
        internal string FileIdentification
        {
            get { return (string) _fileidentification.Value; }
            set { _fileidentification.Value = value; }
        }

        // ReSharper disable once InconsistentNaming
        internal long DuplicationCode
        {
            get { return (long) _duplicationcode.Value; }
            set { _duplicationcode.Value = value; }
        }

        // ReSharper disable once InconsistentNaming
        internal string SenderIdentification
        {
            get { return (string) _senderidentification.Value; }
            set { _senderidentification.Value = value; }
        }

        #endregion

        // ReSharper disable once InconsistentNaming
        internal new string ToString()
        {
            // The output order differs from the declaration order: sender and file identification
            // come before the duplication code and filler, which sets the actual columns.
            return string.Format(Utillity.ClieOp.Resource.ClieOp.LineFormatIncludingNewLine,
                (_recordcode + _variantcode + _creationdate + _filename + _senderidentification + _fileidentification +
                 _duplicationcode + _filler));
        }
    }
}
