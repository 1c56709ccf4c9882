/*
 * Builds a PDF table from a header, rows and styles, and renders it as one iTextSharp PdfPTable.
 * Rows and heading rows add themselves to Rows when created, and each new row takes the plain or
 * alternating row style from the count of rows before it. Before rendering, PreRender pads every
 * row with empty cells up to the header's column count. Render then computes column widths from
 * the header cells, writes the header, each row or heading, or a no-items message, and passes the
 * finished table to the base control. SetCellStyle applies alignment, height, padding, background
 * and top and bottom borders to each PDF cell.
 */
using System.Collections.Generic;
using System.Linq;
using BaseColor = iTextSharp.text.BaseColor;
using CALRIBEX.TELRARA.Processing.Document;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    using iTextSharp = iTextSharp.text;

    public class Table : StylableControl, IReadOnlyControlContainer
    {
        private ElementStyle _headingStyle;
        private ElementStyle _rowStyle;
        private ElementStyle _alternatingRowStyle; 
        private TableHeader _header;

        private bool _showHeader = true;
        private List<TableRow> _rows = new List<TableRow>();

        /// <summary>
        /// The alternating and heading styles are created from _rowStyle, so _rowStyle has to be
        /// assigned first.
        /// </summary>
        public Table()
        {
            _header = new TableHeader(this);
            _rowStyle = new ElementStyle(this, Style); 
            _alternatingRowStyle = new ElementStyle(this, _rowStyle, _rowStyle); 
            _headingStyle = new ElementStyle(this, _rowStyle, _rowStyle); 
        }

        public List<TableRow> Rows
        {
            get { return _rows; }
        }

        public bool ShowHeader
        {
            get { return _showHeader; }
            set { _showHeader = value; }
        }

        public TableHeader Header
        {
            get { return _header; }
        }
        

        public ElementStyle RowStyle
        {
            get { return _rowStyle; }
        }

        public ElementStyle AlternatingRowStyle
        {
            get { return _alternatingRowStyle; }
        }

        public string NoItemsMessage
        {
            get;
            set;
        }


        public ElementStyle HeadingStyle
        {
            get { return _headingStyle; }
        }

        /// <summary>
        /// Called before the new row joins Rows, so the first row (count 0) gets RowStyle, the
        /// second AlternatingRowStyle, and so on; heading rows also count toward this parity.
        /// </summary>
        internal ElementStyle GetRowStyle()
        {
            if (this.Rows.Count % 2 == 0)
                return RowStyle;
            else
                return AlternatingRowStyle;
        }
            


        /// <summary>
        /// Returns one width per spanned column, in header order. A header cell with a width splits
        /// it evenly over its span, and every other column gets an equal share of what is left.
        /// Example: ContentWidth 500 and three single-span header cells, one of them 100 wide, give
        /// a default of (500 - 100) / (3 - 1) = 200, so the result is [100, 200, 200].
        /// </summary>
        internal float[] GetTableColumnSizes()
        {
            int columnCount = GetColumnCount();

            int columnsWithSpecifiedWidth = 0;
            float combinedSpecifiedColumnWidth = 0;

            foreach (var c in Header.Cells)
            {
                if (c.Style.AppliedStyle.Width.HasSize)
                {
                    combinedSpecifiedColumnWidth += c.Style.AppliedStyle.Width.Points;
                    columnsWithSpecifiedWidth++;
                }
            }

            // If the divisor is zero, float division gives infinity or NaN instead of throwing.
            float defaultColumnWidth = (ContentWidth - combinedSpecifiedColumnWidth) / (columnCount - columnsWithSpecifiedWidth);

            List<float> tableColumnSizes = new List<float>();


            foreach (var h in Header.Cells)
            {
                float columnWidth = 0;
                if (h.Style.AppliedStyle.Width.HasSize)
                {
                    // Example: ColSpan 2 with a width of 120 yields two columns of 60.
                    columnWidth = h.Style.AppliedStyle.Width.Points / h.ColSpan;
                }
                else
                {
                    columnWidth = defaultColumnWidth;
                }

                for (var i = 0; i < h.ColSpan; i++)
                {
                    tableColumnSizes.Add(columnWidth);
                }
            }
            return tableColumnSizes.ToArray();
        }


        /// <summary>
        /// Falls back to the built-in text when NoItemsMessage is null or empty, and spans the
        /// single cell across GetColumnCount() columns so it fills the row.
        /// </summary>
        void RenderNoItemsAvailable(iTextSharp.pdf.PdfPTable table)
        {
            string text = NoItemsMessage;

            if (string.IsNullOrEmpty(text))
            {
                text = "No items available";
            }

            var phrase = new iTextSharp.Phrase(text);
            Document.ApplyPhraseStyle(phrase, RowStyle.AppliedStyle);

            var cell = new PdfPCell(phrase);
            cell.Colspan = this.GetColumnCount();

            SetCellStyle(cell, this.RowStyle.AppliedStyle);

            table.AddCell(cell);
            table.CompleteRow();
        }

        /// <summary>
        /// The heading is one cell from TableRowHeading.GetTableCell that already spans all
        /// columns; the row's Cells list is not rendered here.
        /// </summary>
        void RenderHeadingRow(iTextSharp.pdf.PdfPTable table, TableRowHeading row, int rowIndex)
        {
            var border = HeadingStyle.AppliedStyle.Border;
            var cell = row.GetTableCell();
            SetCellStyle(cell, row.Style.AppliedStyle);
            
            table.AddCell(cell);
            table.CompleteRow();
        }

        /// <summary>
        /// Each PdfPCell is styled from its own cell's style; CompleteRow then fills out the row
        /// when the cells span fewer columns than the table has.
        /// </summary>
        void RenderRow(iTextSharp.pdf.PdfPTable table, TableRow row, int rowIndex)
        {
            var rowStyle = row.Style.AppliedStyle;
            var border = rowStyle.Border;
            var tableBorder = Style.AppliedStyle.Border;
            var height = rowStyle.Height;

            for (var i = 0; i < row.Cells.Count; i++)
            {
                var cell = row.Cells[i];
                var tableCell = cell.GetTableCell();
                SetCellStyle(tableCell, cell.Style.AppliedStyle);
                table.AddCell(tableCell);
            }
            table.CompleteRow();
        }

        protected override void Render()
        {
            
            // The length of this array sets the PdfPTable's column count, so the header cells
            // decide how many columns the PDF table has.
            var tableColumnSizes = GetTableColumnSizes();

            
            var table = new iTextSharp.pdf.PdfPTable(tableColumnSizes);
            table.TotalWidth = ContentWidth;
            // With LockedWidth, TotalWidth is an absolute size in points rather than a percentage.
            // ALIGN_LEFT places the table at the left.
            table.LockedWidth = true;
            table.HorizontalAlignment = Element.ALIGN_LEFT;

            
            if (ShowHeader)
            {
                for (var i = 0; i < Header.Cells.Count; i++)
                {
                    var headerCell = Header.Cells[i];
                    var pdfHeaderCell = headerCell.GetTableCell();
                    SetCellStyle(pdfHeaderCell, headerCell.Style.AppliedStyle);
                    table.AddCell(pdfHeaderCell);
                }
                table.CompleteRow();
            }

            
            // A table with no rows still renders one full-width row holding the no-items message.
            if (Rows.Count == 0)
            {
                RenderNoItemsAvailable(table);
            }
            else
            {
                for (var i = 0; i < Rows.Count; i++)
                {
                    var row = Rows[i];

                    // Heading rows are detected by type and go through RenderHeadingRow instead of
                    // cell-by-cell output.
                    if (row is TableRowHeading)
                    {
                        RenderHeadingRow(table, row as TableRowHeading, i);
                    }
                    else
                    {
                        RenderRow(table, row, i);
                    }
                    
                }
            }



            // The finished PdfPTable becomes this control's element before the base rendering
            // runs.
            base.AddElement(table);
            base.Render();
        }

        /// <summary>
        /// Pads each row with empty cells to the header's column count, so Render sees complete
        /// rows.
        /// </summary>
        protected override void PreRender()
        {
            
            
            foreach (var r in Rows)
            {
                r.BeforeStartRender();
            }
        }
         
        
        /// <summary>
        /// Returns the widest of all rows and the header, each measured as a sum of ColSpan.
        /// Example: a header spanning 3 and a widest row spanning 4 give 4. With no rows Max is
        /// skipped, since Max throws on an empty sequence.
        /// </summary>
        internal int GetColumnCount()
        {
            int maxColumns = 0;

            
            if (Rows.Count > 0)
                maxColumns = (from i in Rows select i).Max(i => i.ColumnCount);

            
            if (Header.ColumnCount > maxColumns)
                return Header.ColumnCount;

            return maxColumns;
        }

        /// <summary>
        /// Checks the render state and picks the style from the current row count; the TableRow
        /// constructor then appends the row to Rows.
        /// </summary>
        public TableRow AddRow()
        {
            CheckRenderStateAndThrow();

            ElementStyle templateStyle = GetRowStyle();

            return new TableRow(this, templateStyle);
        }


        /// <summary>
        /// Heading rows use HeadingStyle and join Rows like ordinary rows, so they shift the
        /// alternating style of later rows.
        /// </summary>
        public TableRow AddHeading(string text)
        {
            return new TableRowHeading(this, HeadingStyle) { Text = text };
        }


         /// <summary>
         /// Padding starts from a fixed base of -2 at the top and 2 at the bottom, then the style's
         /// padding and the top and bottom border widths are added. Example: a top padding of 3 and
         /// a 1-point top border give PaddingTop -2 + 3 + 1 = 2. All borders are cleared first, and
         /// only top and bottom take width and colour from the style.
         /// </summary>
         void SetCellStyle(iTextSharp.pdf.PdfPCell cell, AppliedStyle style)
        {
            if (cell.Phrase != null)
                Document.ApplyPhraseStyle(cell.Phrase, style);


            var border = style.Border;
            var padding = style.Padding;
            var backgroundColor = style.BackgroundColor;

            

            // Height is applied as a minimum and only when it is positive.
            if (style.Height.Points > 0)
                cell.MinimumHeight = style.Height.Points;

            // The alignment enum values go to iTextSharp as raw ints, so they must equal its
            // Element alignment constants.
            cell.HorizontalAlignment = (int)style.HorizontalAlign;
            cell.VerticalAlignment = (int)style.VerticalAlign;

            cell.Padding = 0;
            cell.PaddingTop = -2;
            cell.PaddingBottom = 2; 
            cell.Border = PdfPCell.NO_BORDER;

            cell.PaddingTop += padding.Top.Points;
            cell.PaddingBottom += padding.Bottom.Points;
            cell.PaddingLeft += padding.Left.Points;
            cell.PaddingRight += padding.Right.Points;

            if (backgroundColor != null)
            {
                cell.BackgroundColor = new BaseColor(backgroundColor.Value);
            }

            if (border.Top.HasBorder)
            {
                cell.PaddingTop += border.Top.Width.Points;
                cell.BorderWidthTop = border.Top.Width.Points;
                cell.BorderColorTop = new BaseColor(border.Top.Color);
            }

            if (border.Bottom.HasBorder)
            {
                cell.PaddingBottom += border.Bottom.Width.Points;
                cell.BorderWidthBottom = border.Bottom.Width.Points;
                cell.BorderColorBottom = new BaseColor(border.Bottom.Color);
            }
            
        }
        
    }

  
}
