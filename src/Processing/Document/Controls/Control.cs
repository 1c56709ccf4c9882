using iTextSharp.text;

namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    using iTextSharp = iTextSharp.text;

    /// <summary>
    /// Base of the control tree. Width, output and page all travel up through Parent.
    /// </summary>
    public class Control
    {
        private object _dataSource                          = null;
        private ControlCollection _controls                 = null;

        #region Internal Methods
        /// <summary>
        /// Walks up to the nearest ancestor that carries a style, starting with this control. The
        /// result is null if none is found.
        /// </summary>
        protected ElementStyle GetStyle()
        {
            Control o = this;
            while (o != null && ! (o is IStyleContainer))
                o = o.Parent;

            if (o != null)
                return ((IStyleContainer)o).Style;

            return null;
        }

        /// <summary>
        /// The parent must be set; a control without a parent throws here.
        /// </summary>
        public virtual float ContentWidth
        {
            get
            {
                return Parent.ContentWidth;
            }
        }

        public virtual float AvailableWidth
        {
            get
            {
                return Parent.AvailableWidth;
            }
        }

        protected virtual void AddElement(iTextSharp.IElement element)
        {
            Parent.AddElement(element);
        }
        #endregion

        protected void CheckRenderStateAndThrow()
        {
            if (Page != null && Page.Document != null && Page.Document.IsRendered == true)
                throw new PageAlreadyRenderedException();
        }

        public Control()
        {
            _controls = new ControlCollection(this);
        }

        
        public Control Parent                               { get; internal set; }
        /// <summary>
        /// An unset data source is inherited from the nearest ancestor that has one.
        /// </summary>
        public object DataSource
        {
            get
            {
                if (this._dataSource == null && this.Parent != null)
                {
                    return this.Parent.DataSource;
                }

                return _dataSource;
            }
            set
            {
                this._dataSource = value;
            }
        }
        /// <summary>
        /// Throws for a detached control because Page is null.
        /// </summary>
        protected Document Document
        {
            get
            {
                return Page.Document;
            }
        }

        public virtual DocumentPage Page
        {
            get
            {
                if (Parent == null)
                    return null;

                return Parent.Page;
            }
        }

        public virtual ControlCollection Controls           { get { return _controls; } }

        protected void RenderChildren()
        {
            foreach (var child in Controls)
            {
                child.Render();
            }
        }

        protected void PreRenderChildren()
        {
            foreach (var child in Controls)
            {
                child.PreRender();
            }
        }

        /// <summary>
        /// Allows layout changes in child controls that need be done _before_ still other child controls are rendered
        /// </summary>
        protected virtual void PreRender()
        {
            PreRenderChildren();
        }
        
        /// <summary>
        /// The base render only renders the children; subclasses decide whether to emit their own
        /// output before or after that.
        /// </summary>
        protected virtual void Render()
        {
            RenderChildren();
        }

        protected virtual void OnControlAdded()
        {

        }

        internal void OnControlAddedInternal()
        {
            OnControlAdded();
        }
    }
}
