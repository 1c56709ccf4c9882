/*
 * Table cell that collects its child controls' output in one PdfPCell and gives that cell the
 * current column span.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    public class DefaultTableCell : TableCell
    {
        private PdfPCell _cell = new PdfPCell();

        internal DefaultTableCell(TableRow row)
            : base(row)
        {

        }

        /// <summary>
        /// Phrase and Chunk go into the cell's column through AddText; tables, images and every
        /// other element go through AddElement.
        /// </summary>
        protected override void AddElement(IElement element)
        {
            if (element is iTextSharp.text.pdf.PdfPTable)
            {
                _cell.Column.AddElement(element);
            }
            else if (element is iTextSharp.text.Image)
            {
                _cell.Column.AddElement(element);
            }
            else if (element is iTextSharp.text.Phrase)
            {
                _cell.Column.AddText(element as iTextSharp.text.Phrase);
            }
            else if (element is iTextSharp.text.Chunk)
            {
                _cell.Column.AddText(element as iTextSharp.text.Chunk);
            }
            else
            {
                _cell.Column.AddElement(element);
            }
        }

        /// <summary>
        /// The same _cell instance is returned on every call; ColSpan is copied onto it before
        /// RenderChildren runs.
        /// </summary>
        public override PdfPCell GetTableCell()
        {
            _cell.Colspan = ColSpan;
            RenderChildren();
            return _cell;
        }
    }
}
