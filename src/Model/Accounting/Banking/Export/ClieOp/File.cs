/*
 * Assembles a whole ClieOp export. A File holds batches and gives each an order number and its own
 * transaction file type as it is added. ToString writes the opening file record, every batch's
 * text and a closing file record, and WriteToFile saves that text to disk. The creation date is
 * fixed when the File is built, and the file identification is derived from it on first read
 * unless it is set explicitly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp;
using Resource=CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Resource.ClieOp;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    // CALRIBEX.TELRARA.Utility (KeyGenerator) would otherwise capture the name.
    using Utility = CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Utility;

    [Serializable]
    public class File
    {
        /// <summary>
        /// Without an explicit type, the file defaults to direct debit.
        /// </summary>
        public File(string senderIdentification)
        {
            _creationdate = Utility.ClieOpDatum();
            Batches = new List<Batch>();

            FileOrderNumber = 1;
            _senderidentification = senderIdentification;
            _transactionFileType = TransactionFileType.DirectDebit;
        }

        public File(string senderIdentification, TransactionFileType transactionFileType)
        {
            _creationdate = Utility.ClieOpDatum();
            Batches = new List<Batch>();

            FileOrderNumber = 1;
            _senderidentification = senderIdentification;
            _transactionFileType = transactionFileType;
        }

        private readonly long _creationdate;
        private string _fileidentification;
        private readonly string _senderidentification;
        private readonly TransactionFileType _transactionFileType;
        private static readonly System.Globalization.CultureInfo Ci = System.Globalization.CultureInfo.InvariantCulture;
        private const long DuplicationCode = 1;

        public List<Batch> Batches { get; private set; }

        public string FileIdentification
        {
            get 
            {
                if (string.IsNullOrEmpty(_fileidentification))
                {
                    // Built from the first two characters of the creation date as formatted by
                    // ClieOpNum to six places, plus FileOrderNumber as two digits; if that form
                    // starts with 25 and the order number is 1, this gives 2501. It is cached, so
                    // later FileOrderNumber changes are ignored unless the identification is set
                    // to null or empty.
                    _fileidentification = string.Format(Ci, "{0}{1:00}", Utility.ClieOpNum(_creationdate.ToString(Ci), 6).Substring(0, 2), FileOrderNumber);
                }
                return _fileidentification; 
            }
            set { _fileidentification = value; }
        }

        public long FileOrderNumber { get; set; }

        public void AddBatch(Batch batch)
        {
            if (Batches.Count >= 9999) throw new ArgumentException(Resource.CanNotAddBatchMaximumIs9999);
            // Order numbers start at 1 and follow insertion order; batches added straight to
            // Batches get neither a number nor the file type.
            batch.BatchOrderNumber = Batches.Count + 1;
            batch.TransactionFileType = _transactionFileType;
            Batches.Add(batch);
        }

        public string ToString()
        {
            var returnvalue = new StringBuilder();

            var openingFile = new OpeningFile {
                CreationDate = _creationdate,
                FileIdentification = FileIdentification,
                DuplicationCode = DuplicationCode,
                SenderIdentification = _senderidentification
            };

            returnvalue.Append(openingFile.ToString());

            foreach (var batch in Batches)
            {
                returnvalue.Append(batch.ToString());
            }

            var closingFile = new ClosingFile();
            returnvalue.Append(closingFile.ToString());

            return returnvalue.ToString();
        }

        public void WriteToFile(string fileName)
        {
            // This StreamWriter constructor overwrites any existing file at that path.
            var file = new StreamWriter(fileName);
            file.Write(ToString());
            file.Close();
        }
    }
}
