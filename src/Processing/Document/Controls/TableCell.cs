/*
 * Base for a table cell control. Constructing one adds it to its row's Cells and makes the row its
 * parent, with a style derived from the row's style. Its width comes from the header cell in the
 * same position, and ContentWidth subtracts this cell's horizontal margins, borders and padding.
 * Subclasses build the PdfPCell that Table renders.
 */
using System;
using iTextSharp.text.pdf;

namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    public abstract class TableCell : Control, IStyleContainer
    {
        private ElementStyle _style;

        /// <summary>
        /// Creating the cell is enough to add it to the row.
        /// </summary>
        public TableCell(TableRow row)
        {
            _style = new ElementStyle(this, row.Style, row.Style);
            this.Row = row;
            row.Cells.Add(this);
            this.Parent = row;
        }

        public ElementStyle Style
        {
            get { return _style; }
        }

        public override float AvailableWidth
        {
            get
            {
                // Only single-span cells have a width. The cell's position in Row.Cells picks the
                // matching header cell, and positions beyond the header fall back to the parent's
                // width. Any other ColSpan throws NotImplementedException.
                if (ColSpan == 1)
                {
                    int index = Row.Cells.IndexOf(this);
                    if (Row != null && index >= 0)
                    {
                        if (index < Row.Table.Header.Cells.Count)
                        {
                            return Row.Table.Header.Cells[index].AvailableWidth;
                        }
                        else
                        {
                            return Parent.AvailableWidth;
                        }
                    }
                    else
                    {
                        return Parent.AvailableWidth;
                    }
                }
                else
                {
                    throw new NotImplementedException();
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

                // Example: an available width of 120, no margin, 1-point left and right borders
                // and 4-point left and right padding give 120 - 2 - 8 = 110.
                return avail - margin.Left.Points  - margin.Right.Points  - border.Left.Width.Points - border.Right.Width.Points - padding.Left.Points - padding.Right.Points;
               
            }
        }

        public TableRow Row
        {
            get;
            private set;
        }


        private int _rowSpan = 1;

        public int RowSpan
        {
            get { return _rowSpan; }
            set { _rowSpan = value; }
        }

        private int _colSpan = 1;

        public int ColSpan
        {
            get { return _colSpan; }
            set { _colSpan = value; }
        }

        public abstract PdfPCell GetTableCell();
    }
}
