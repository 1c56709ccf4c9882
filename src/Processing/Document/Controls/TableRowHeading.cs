/*
 * A row rendered as one cell that shows Text across all of the table's columns, using the style
 * passed in by Table.AddHeading.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    public class TableRowHeading : TableRow
    {
        

        public string Text
        {
            get;
            set;
        }

        

        public TableRowHeading(Table owner, ElementStyle style)
            : base(owner, style)
        {
            
        }

        /// <summary>
        /// Spans GetColumnCount() columns, as counted at call time.
        /// </summary>
        public PdfPCell GetTableCell()
        {
            var phrase = new Phrase(Text);
            var cell = new PdfPCell(phrase);
            cell.Colspan = Table.GetColumnCount();
            return cell;
        }

    }
}
