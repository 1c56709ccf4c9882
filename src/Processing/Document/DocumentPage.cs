using CALRIBEX.TELRARA.Processing.Document.Controls;
using iTextSharp.text;

namespace CALRIBEX.TELRARA.Processing.Document
{
    using iTextSharp = iTextSharp.text;

    public class DocumentPage : StylableControl
    {
        /// <summary>
        /// Set only by the sizing constructor; null means the page follows the document size.
        /// </summary>
        private PageSize _size                          = null;
        private Document _owner                         = null;

        public override ControlCollection Controls 
        { 
            get 
            { 
                return base.Controls; 
            } 
        }

        /// <summary>
        /// A page's own size wins over the document's; a null result only occurs when both are
        /// unset.
        /// </summary>
        public PageSize PageSize
        {
            get
            {
                if (_size != null)
                    return _size;

                if (Document != null)
                    return Document.PageSize;

                return null;
            }
        }

        public ITemplate HeaderTemplate                 { get; set; }
        public ITemplate FooterTemplate                 { get; set; }
        
        public Document Document
        {
            get { return _owner; }
        }

        /// <summary>
        /// The constructor registers the page with its document, so every page created renders, in
        /// creation order. The document style serves as both parent and template.
        /// </summary>
        public DocumentPage(Document document)
            :base(document.Style, document.Style)
        {
            _owner = document;
            _owner.Pages.Add(this);
        }


        public DocumentPage(Document document, PageSize size)
            : this(document)
        {
            this._size = size;
        }

        /// <summary>
        /// Width inside the page's own margin, border and padding, worked from the paper width.
        /// Example: 595 pt A4 with 36 pt margins each side and no border or padding gives 523 pt.
        /// </summary>
        public override float ContentWidth
        {
            get
            {
                MarginStyle mx              = Style.AppliedStyle.Margin;
                MarginStyle px              = Style.AppliedStyle.Padding;
                BorderStyle bx              = Style.AppliedStyle.Border;

                float intern_padding        = px.Left.Points + px.Right.Points;
                float intern_border         = bx.Left.Width.Points + bx.Right.Width.Points;
                float intern_margin         = mx.Left.Points + mx.Right.Points;
                float w                     = PageSize.Width.Points;

                return w - intern_margin - intern_border - intern_padding;
            }
        }

        /// <summary>
        /// A page has no parent to ask, so its available width is its content width, which ends the
        /// width lookup for child controls.
        /// </summary>
        public override float AvailableWidth
        {
            get
            {
                return ContentWidth;
            }
        }

        /// <summary>
        /// Pages pass elements straight to the document instead of to a parent.
        /// </summary>
        protected override void AddElement(iTextSharp.IElement element)
        {
            Document.AddElement(element);
        }

        public override DocumentPage Page
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// The page's own header replaces the document header instead of being added to it. The
        /// header is instantiated before pre-rendering so its controls take part in both passes.
        /// </summary>
        internal void RenderPage()
        {
            if (HeaderTemplate != null)
            {
                HeaderTemplate.InstantiateIn(this);
            }
            else
            {
                if (Document.HeaderTemplate != null)
                    Document.HeaderTemplate.InstantiateIn(this);
            }

            // Every child is pre-rendered before any is rendered, so layout changes are made
            // before output begins.
            PreRenderChildren();
            RenderChildren();
        }
        
    }
}
