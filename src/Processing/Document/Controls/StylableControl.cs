using System;
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    using iTextSharp = iTextSharp.text;

    /// <summary>
    /// Renders itself as a table that mimics margins with empty cells around a single content cell;
    /// children add their output into that cell.
    /// </summary>
    public abstract class StylableControl : Control, IStyleContainer
    {
        private ElementStyle _style                 = null;
        /// <summary>
        /// All child output collects in this cell until Render adds it to the table.
        /// </summary>
        private PdfPCell _cell                      = new PdfPCell();

        public ElementStyle Style
        {
            get
            {
                return _style;
            }
        }

        public override float ContentWidth
        {
            get
            {
                MarginStyle mx              = Style.AppliedStyle.Margin;
                MarginStyle px              = Style.AppliedStyle.Padding;
                BorderStyle bx              = Style.AppliedStyle.Border;

                float inner_padding         = px.Left.Points + px.Right.Points;
                float intern_border         = bx.Left.Width.Points + bx.Right.Width.Points;
                float intern_margin         = mx.Left.Points + mx.Right.Points;
                float w                     = this.AvailableWidth;

                return w - intern_margin - intern_border - inner_padding;
            }
        }

        /// <summary>
        /// An explicit width wins; an absolutely positioned control takes the full page width.
        /// Otherwise the control gets the parent's content width.
        /// </summary>
        public override float AvailableWidth
        {
            get
            {
                // 1. Absolute Breite
                if (Style.Width.HasSize)
                    return Style.Width.Points;

                if (Style.Position.Type == Position.Fixed)
                    return this.Page.PageSize.Width.Points;

                // 2. Breite abhängig vom übergeordneten Element
                return Parent.ContentWidth;
            }
        }

        public StylableControl()
            :base()
        {
            _style                  = new ElementStyle(this);

            _cell.Border            = PdfPCell.NO_BORDER;
            _cell.Padding           = 0;
        }

        protected StylableControl(ElementStyle parentStyle, ElementStyle templateStyle)
        {
            _style                  = new ElementStyle(this, parentStyle, templateStyle);

            _cell.Border            = PdfPCell.NO_BORDER;
            _cell.Padding           = 0;
        }


        /// <summary>
        /// Columns are left margin, content, right margin; a margin column exists only when its
        /// margin is positive. Example: 500 wide with 20 left and no right gives {20, 480}.
        /// </summary>
        private float[] GetTableColumnSizes()
        {
            float m_left            = Style.Margin.Left.Points;
            float m_right           = Style.Margin.Right.Points;

            bool useLeft            = m_left > 0;
            bool useRight           = m_right > 0;

            float remainingWidth    = this.AvailableWidth - m_left - m_right;
            List<float> colWidths   = new List<float>();

            if (useLeft)
                colWidths.Add(m_left);

            colWidths.Add(remainingWidth);

            if (useRight)
                colWidths.Add(m_right);

            return colWidths.ToArray();
        }

        /// <summary>
        /// The cells must be added in column order: top row, left spacer, content, right spacer,
        /// bottom row. The margin flags must match GetTableColumnSizes, or the rows shift.
        /// </summary>
        protected override void Render()
        {
            var pageBreakInside                 = Style.AppliedStyle.PageBreakInside;
            MarginStyle mx                      = Style.AppliedStyle.Margin;
            BorderStyle bx                      = Style.AppliedStyle.Border;
            MarginStyle px                      = Style.AppliedStyle.Padding;
            float lineHeight                    = Style.AppliedStyle.LineHeight;
            float fontSize                      = Style.AppliedStyle.FontSize;
            HorizontalAlign halign              = Style.AppliedStyle.HorizontalAlign;
            VerticalAlign valign                = Style.AppliedStyle.VerticalAlign;
            System.Drawing.Color? background    = Style.AppliedStyle.BackgroundColor;

            #region Margins
            bool useLeftMargin                  = mx.Left.Points > 0;
            bool useRightMargin                 = mx.Right.Points > 0;
            bool useTopMargin                   = mx.Top.Points > 0;
            bool useBottomMargin                = mx.Bottom.Points > 0;
            #endregion

            PdfPTable table                     = new PdfPTable(GetTableColumnSizes());
            table.HorizontalAlignment           = Element.ALIGN_LEFT;
            
            if (pageBreakInside == PageBreakInside.Avoid)
                table.KeepTogether              = true;


            if (Style.Height.HasSize)
            {
                _cell.MinimumHeight             = Style.Height.Points;
            }
            
            table.TotalWidth                    = this.AvailableWidth;
            table.LockedWidth                   = true;

            // oberer Rand
            if (useTopMargin)
            {
                // Spans every column that exists, so this row holds only the top margin.
                PdfPCell top                    = new PdfPCell();
                top.MinimumHeight               = mx.Top.Points;
                top.Border                      = PdfPCell.NO_BORDER;
                top.Colspan                     = 1;
                top.Padding                     = 0;

                if (useLeftMargin)
                    top.Colspan                 += 1;

                if (useRightMargin)
                    top.Colspan                 += 1;

                table.AddCell(top);
                table.CompleteRow();
            }


            // ränder simulieren, falls in iTextSharp benötigt 
            if (useLeftMargin)
            {
                PdfPCell ext_left = new PdfPCell();
                ext_left.Padding = 0;
                ext_left.Border = PdfPCell.NO_BORDER;
                table.AddCell(ext_left);
            }


            // Children render here, after the left spacer and before _cell is added, so their
            // output lands in _cell.
            base.Render();

            // sehr seltsam:
            // um einen durchsichtigen Hintergrund darzustellen muss ein Hintergrund im Element angegeben sein, selbst wenn das PdfPCell transparent
            // angegeben ist
            if (background.HasValue)
                _cell.BackgroundColor           = new BaseColor(background.Value);

            // für den line height
            if (lineHeight > -1)
                _cell.SetLeading(0, lineHeight / fontSize);


            // Padding is increased by the border width so content does not overlap the border.
            _cell.HorizontalAlignment               = (int)halign;
            _cell.VerticalAlignment                 = (int)valign;
            _cell.Padding                           = 0;
            _cell.PaddingBottom                     = px.Bottom.Points + bx.Bottom.Width.Points;
            _cell.PaddingTop                        = px.Top.Points + bx.Top.Width.Points;
            _cell.PaddingLeft                       = px.Left.Points + bx.Left.Width.Points;
            _cell.PaddingRight                      = px.Right.Points + bx.Right.Width.Points;

            _cell.BorderWidthLeft                   = bx.Left.Width.Points;
            _cell.BorderColorLeft                   = new BaseColor(bx.Left.Color);

            _cell.BorderWidthRight                  = bx.Right.Width.Points;
            _cell.BorderColorRight                  = new BaseColor(bx.Right.Color);

            _cell.BorderWidthTop                    = bx.Top.Width.Points;
            _cell.BorderColorTop                    = new BaseColor(bx.Top.Color);

            _cell.BorderWidthBottom                 = bx.Bottom.Width.Points;
            _cell.BorderColorBottom                 = new BaseColor(bx.Bottom.Color);    

            table.AddCell(_cell);


            // ränder simulieren, falls in iTextSharp benötigt 
            if (useRightMargin)
            {
                PdfPCell ext_right                   = new PdfPCell();
                ext_right.Padding                    = 0;
                ext_right.Border                     = PdfPCell.NO_BORDER;
                table.AddCell(ext_right);
            }

            // unterer Rand
            if (useBottomMargin)
            {
                PdfPCell bottom                     = new PdfPCell();
                bottom.MinimumHeight                = mx.Bottom.Points;
                bottom.Padding                      = 0;
                bottom.Border                       = PdfPCell.NO_BORDER;
                bottom.Colspan                      = 1;

                if (useLeftMargin)
                    bottom.Colspan                  += 1;

                if (useRightMargin)
                    bottom.Colspan                  += 1;

                table.AddCell(bottom);
                table.CompleteRow();
            }


            // Absolute placement writes the table straight to the page at computed coordinates and
            // skips the parent.
            if (Style.Position.Type == Position.Fixed)
            {
                Coordinate pos                  = Style.Position.GetPositionMeasuredFromBottomOfElement(this.Page.PageSize, table.TotalWidth, table.TotalHeight);
                table.WriteSelectedRows(0, -1, pos.X.Points, pos.Y.Points, this.Document.DirectContent);
            }
            else
            {
                base.AddElement(table);
            }
        }

        /// <summary>
        /// Images replace the cell image, so with several images only the last one remains. Text
        /// and other elements go into the cell's column.
        /// </summary>
        protected override void AddElement(IElement element)
        {
            if (element is iTextSharp.pdf.PdfPTable)
                _cell.AddElement(element);
            else if (element is Image)
                _cell.Image = element as Image;
            else if (element is iTextSharp.Phrase)
                _cell.Column.AddText(element as iTextSharp.Phrase);
            else if (element is Chunk)
                _cell.Column.AddText(element as iTextSharp.Chunk);
            else
                _cell.Column.AddElement(element);
        }
    }
}
