/*
 * One header cell of a table. It registers itself with its header, carries a display label and a
 * separate Value, and reports its width from the table's computed column sizes. GetTableCell turns
 * the label into an unstyled PdfPCell with the cell's span, and Table applies styling afterwards.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    public class TableHeaderCell : Control
    {
        private ElementStyle _style;

        public ElementStyle Style
        {
            get { return _style; }
        }

        /// <summary>
        /// Adding to header.Cells here places the cell in the header, in creation order.
        /// </summary>
        public TableHeaderCell(TableHeader header)
        {
            _style = new ElementStyle(this, header.Style, header.Style);
            this.Header = header;
            header.Cells.Add(this);
            this.Parent = header;
        }

        public string Label
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }

        public TableHeader Header
        {
            get;
            private set;
        }

        /// <summary>
        /// Looks up the width by this cell's position in Header.Cells. The sizes array holds one
        /// entry per spanned column, so for single-span cells index i is column i. A cell that is
        /// not in the header, or whose index is beyond the array, uses the parent's width.
        /// GetTableColumnSizes is recomputed on each read.
        /// </summary>
        public override float AvailableWidth
        {
            get 
            {
                if (Header != null)
                {
                    int index = Header.Cells.IndexOf(this);
                    if (index >= 0)
                    {
                        var widths = Header.Table.GetTableColumnSizes();
                        if (index < widths.Length)
                        {
                            return widths[index];
                        }
                        else
                        {
                            return this.Parent.AvailableWidth; 
                        }
                    }
                    else
                    {
                        return this.Parent.AvailableWidth; 
                    }
                }
                else
                {
                    return this.Parent.AvailableWidth; 
                }
            }
        }

        public override float ContentWidth
        {
            get
            {
                float avail = this.AvailableWidth;
                var margin = this.Style.AppliedStyle.Margin;
                var padding = this.Style.AppliedStyle.Padding;
                var border = this.Style.AppliedStyle.Border;

                return avail - margin.Left.Points - margin.Right.Points - border.Left.Width.Points - border.Right.Width.Points - padding.Left.Points - padding.Right.Points;

            }
        }

        private int _colSpan = 1;
        public int ColSpan
        {
            get { return _colSpan; }
            set { _colSpan = value; }
        }
        public PdfPCell GetTableCell()
        {
            var phrase = new Phrase(Label);
            var cell = new PdfPCell(phrase);
            cell.Colspan = ColSpan;
            return cell;
        }
    }
}
