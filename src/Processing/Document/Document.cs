using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using pdf       = iTextSharp.text.pdf;
using System.Drawing;
using CALRIBEX.TELRARA.Processing.Document.Controls;

namespace CALRIBEX.TELRARA.Processing.Document
{
    using iTextSharp = iTextSharp.text;

    /// <summary>
    /// Page events are accepted and ignored.
    /// </summary>
    internal class PdfDocumentEventListener : IPdfPageEvent
    {
        public void OnOpenDocument(PdfWriter writer, iTextSharp.Document document)
        {

        }

        public void OnStartPage(PdfWriter writer, iTextSharp.Document document)
        {
            
        }

        public void OnEndPage(PdfWriter writer, iTextSharp.Document document)
        {
        }

        public void OnCloseDocument(PdfWriter writer, iTextSharp.Document document)
        {
        }

        public void OnParagraph(PdfWriter writer, iTextSharp.Document document, float paragraphPosition)
        {
            
        }

        public void OnParagraphEnd(PdfWriter writer, iTextSharp.Document document, float paragraphPosition)
        {
        }

        public void OnChapter(PdfWriter writer, iTextSharp.Document document, float paragraphPosition, Paragraph title)
        {
        }

        public void OnChapterEnd(PdfWriter writer, iTextSharp.Document document, float paragraphPosition)
        {
        }

        public void OnSection(PdfWriter writer, iTextSharp.Document document, float paragraphPosition, int depth, Paragraph title)
        {
        }

        public void OnSectionEnd(PdfWriter writer, iTextSharp.Document document, float paragraphPosition)
        {
        }

        public void OnGenericTag(PdfWriter writer, iTextSharp.Document document, iTextSharp.Rectangle rect, string text)
        {
        }
    }

    /// <summary>
    /// Holds the pages and the writer state for one render. Pages must be added before
    /// Render(Stream) runs, since once IsRendered is set control collections refuse changes.
    /// </summary>
    public class Document
    {
        private List<DocumentPage> _pages               = new List<DocumentPage>();
        private ElementStyle _style;
        private iTextSharp.Document _document           = null;
        private PdfWriter _writer                       = null;
        private DocumentMetaData _meta                  = new DocumentMetaData();

        internal List<DocumentPage> Pages
        {
            get { return _pages; }
        }

        public ElementStyle Style
        {
            get
            {
                return _style;
            }
        }

        /// <summary>
        /// Specify header
        /// </summary>
        public ITemplate HeaderTemplate                 { get; set; }

        /// <summary>
        /// Valid only while Render(Stream) runs; the writer is null before the first render.
        /// </summary>
        internal PdfContentByte DirectContent
        {
            get { return _writer.DirectContent; }
        }

        /// <summary>
        /// Create an A4 document
        /// </summary>
        public Document()
            :this(PageSize.A4)
        {
            
        }

        /// <summary>
        /// Create a document with given size
        /// </summary>
        /// <param name="pageSize">Page size</param>
        public Document(PageSize pageSize)
            :this(pageSize, PageOrientation.Portrait)
        {
            // The size is set again here with the portrait size given, which overwrites the copy
            // made by the chained constructor. The 12 pt font applies only when the document is
            // built through this path.
            PageSize = pageSize;
            Style.Font.SetSize(12);
        }

        /// <summary>
        /// Landscape swaps width and height, so A4 landscape becomes 842 x 595. Either way a new
        /// PageSize is created and the shared static formats are left untouched.
        /// </summary>
        public Document(PageSize pageSize, PageOrientation orientation)
        {
            _style = new ElementStyle(null);

            if (orientation == PageOrientation.Landscape)
                PageSize = new PageSize(pageSize.Height.Points, pageSize.Width.Points);           
            else
                PageSize = new PageSize(pageSize.Width.Points, pageSize.Height.Points);           
        }

        
        protected internal void AddElement(iTextSharp.IElement element)
        {
            _document.Add(element);
        }


        public DocumentPage AddPage()
        {
            return new DocumentPage(this);
        }

        /// <summary>
        /// Swaps the sides the same way as the document constructor and does not change the
        /// document size.
        /// </summary>
        public DocumentPage AddPage(PageSize size, PageOrientation orientation)
        {
            PageSize pageSize = null;
            if (orientation == PageOrientation.Landscape)
                pageSize = new PageSize(size.Height.Points, size.Width.Points);
            else
                pageSize = new PageSize(size.Width.Points, size.Height.Points);

            return new DocumentPage(this, pageSize);
        }
        /// <summary>
        /// Liefert Dokumenteninformationen (für z.B. PDF)
        /// </summary>
        public DocumentMetaData Meta
        {
            get { return _meta; }
        }

        public bool IsRendered                          { get; private set; }
        public PageSize PageSize                        { get; private set; }
        
        /// <summary>
        /// A borderless empty cell that fills one column slot of the table.
        /// </summary>
        internal void AddSpacerCell(pdf.PdfPTable table)
        {
            PdfPCell spacerCell     = new PdfPCell();
            spacerCell.Border       = PdfPCell.NO_BORDER;
            table.AddCell(spacerCell);
        }


        /// <summary>
        /// Every page sets its size, background, borders and margins before NewPage, because the
        /// writer applies these settings to the page that NewPage opens.
        /// </summary>
        protected void Render()
        {

            foreach (var page in Pages)
            {
                MarginStyle mx                  = page.Style.AppliedStyle.Margin;

                iTextSharp.Rectangle r          = new iTextSharp.Rectangle(page.PageSize.Width.Points, page.PageSize.Height.Points);
                ApplyRectangleStyle(r, page.Style);
                _document.SetPageSize(r);
                _document.SetMargins(
                    mx.Left.Points, 
                    mx.Right.Points, 
                    mx.Top.Points, 
                    mx.Bottom.Points);

                _document.NewPage();
                page.RenderPage();
            }
                           

            IsRendered                          = true;
        }


        /// <summary>
        /// The metadata calls must come before Open, because the writer takes the document details
        /// when the document opens.
        /// </summary>
        public void Render(Stream stream)
        {
            var mx                              = Style.AppliedStyle.Margin;

            _document                           = new iTextSharp.Document();
            _writer                             = PdfWriter.GetInstance(_document, stream);

            // Set MetaData
            if (String.IsNullOrEmpty(Meta.Author) == false)
                _document.AddAuthor(Meta.Author);

            if (String.IsNullOrEmpty(Meta.Creator) == false)
                _document.AddCreator(Meta.Creator);

            if (String.IsNullOrEmpty(Meta.Subject) == false)
                _document.AddSubject(Meta.Subject);

            if (String.IsNullOrEmpty(Meta.Title) == false)
                _document.AddTitle(Meta.Title);

            // Keywords are joined with ", "; an empty list passes null to AddKeywords.
            string key                      = null;
            foreach (var k in Meta.Keywords)
            {
                if (key == null)
                    key                     = k;
                else
                    key += ", " + k;
            }

            _document.AddKeywords(key);

            _document.Open();
            Render();
            _document.Close();
        }


        internal iTextSharp.Font GetFont(AppliedStyle style)
        {
            // A TrueType file is used only if the path exists; otherwise the code falls back to
            // the named family. Cp1252 encoding with embedding set to true.
            if (String.IsNullOrEmpty(style.CustomTTFFontFamily) == false && System.IO.File.Exists(style.CustomTTFFontFamily))
            {
                return new iTextSharp.Font(
                    BaseFont.CreateFont(
                        style.CustomTTFFontFamily, 
                        "Cp1252",
                        true
                    )
                );
            }

            var newFont = new iTextSharp.Font();

            if (style.FontFamily != null && String.IsNullOrEmpty(style.FontFamily.Name) == false)
                newFont.SetFamily(style.FontFamily.Name);

            return newFont;
        }

        /// <summary>
        /// An Unspecified alignment leaves the paragraph's default alignment in place.
        /// </summary>
        internal void ApplyParagraphStyle(iTextSharp.Paragraph element, AppliedStyle style)
        {
            this.ApplyPhraseStyle(element, style);

            var halign       = style.HorizontalAlign;
            if (halign != HorizontalAlign.Unspecified)
                element.Alignment   = (int)halign;
        }

        /// <summary>
        /// A null style leaves the phrase untouched. The colour is always set, while size and font
        /// style are set only when given.
        /// </summary>
        internal void ApplyPhraseStyle(iTextSharp.Phrase element, AppliedStyle style)
        {
            if (style != null)
            {
                var lh          = style.LineHeight;
                var color       = style.FontColor;
                var tff         = style.CustomTTFFontFamily;
                var ff          = style.FontFamily;
                var size        = style.FontSize;
                var fstyle      = style.GetFontStyleString();

                element.Font.Color      = new iTextSharp.BaseColor(color);

                if (size > 0)
                    element.Font.Size   = size;

                if (String.IsNullOrEmpty(fstyle) == false)
                    element.Font.SetStyle(fstyle);
            }
        }

        /// <summary>
        /// Only sides that have a border get a width and colour, so other sides keep the rectangle
        /// defaults.
        /// </summary>
        internal void ApplyRectangleStyle(iTextSharp.Rectangle element, ElementStyle style)
        {
            var bgcolor         = style.AppliedStyle.BackgroundColor;
            var border          = style.AppliedStyle.Border;

            if (bgcolor.HasValue)
                element.BackgroundColor         = new iTextSharp.BaseColor(bgcolor.Value);

            if (border.Top.HasBorder)
            {
                element.BorderWidthTop          = border.Top.Width.Points;
                element.BorderColorTop          = new BaseColor(border.Top.Color);
            }

            if (border.Left.HasBorder)
            {
                element.BorderWidthLeft         = border.Left.Width.Points;
                element.BorderColorLeft         = new BaseColor(border.Left.Color);
            }

            if (border.Right.HasBorder)
            {
                element.BorderWidthRight        = border.Right.Width.Points;
                element.BorderColorRight        = new BaseColor(border.Right.Color);
            }

            if (border.Bottom.HasBorder)
            {
                element.BorderWidthBottom       = border.Bottom.Width.Points;
                element.BorderColorBottom       = new BaseColor(border.Bottom.Color);
            }
        }
    }
}
