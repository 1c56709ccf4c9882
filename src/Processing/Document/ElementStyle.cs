using CALRIBEX.TELRARA.Processing.Document.Controls;
using System.Drawing;

namespace CALRIBEX.TELRARA.Processing.Document
{
    /// <summary>
    /// ElementStyle describes all visual characteristics of a control or a cluster within the page.
    /// </summary>
    public class ElementStyle
    {
        /// <summary>
        /// Sub-styles are created once per element and hand this instance back from their setters
        /// for chaining.
        /// </summary>
        private AppliedStyle _appliedStyle;
        private Control _owner;
        private ElementStyle _parentStyle;
        private ElementStyle _templateStyle;
        private BorderStyle _border;
        private PositionStyle _position;
        private ElementFontStyle _font;
        private MarginStyle _margin;
        private MarginStyle _padding;

        /// <summary>
        /// Gets the resulting style.
        /// </summary>
        public AppliedStyle AppliedStyle
        {
            get { return _appliedStyle; }
        }

        /// <summary>
        /// Gets tne resulting position.
        /// </summary>
        public PositionStyle Position
        {
            get
            {
                return _position;
            }
        }

        /// <summary>
        /// Gets the inherited style.
        /// </summary>
        public ElementStyle Parent
        {
            get { return _parentStyle; }
        }

        /// <summary>
        /// Gets the assigned style.
        /// </summary>
        public ElementStyle TemplateStyle
        {
            get { return _templateStyle; }
        }

        /// <summary>
        /// Initialize an instance of the style class.
        /// </summary>
        /// <param name="owner"></param>
        public ElementStyle(Control owner)
        {
            _border = new BorderStyle(this);
            _position = new PositionStyle(this);
            _font = new ElementFontStyle(this);
            _margin = new MarginStyle(this);
            _padding = new MarginStyle(this);
            Width = Size.Empty;
            Height = Size.Empty;

            // AppliedStyle only holds the reference and reads lazily, so the owner's fields need
            // not be set yet.
            _appliedStyle = new AppliedStyle(this);
            _owner = owner;
            HorizontalAlign = HorizontalAlign.Unspecified;
            VerticalAlign = VerticalAlign.Unspecified;
        }

        /// <summary>
        /// Initialize an instance of the style class.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="parentStyle"></param>
        public ElementStyle(Control owner, ElementStyle parentStyle) : this(owner)
        {
            _parentStyle = parentStyle;
        }

        /// <summary>
        /// Initialize an instance of the style class.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="parentStyle"></param>
        /// <param name="templateStyle"></param>
        public ElementStyle(Control owner, ElementStyle parentStyle, ElementStyle templateStyle)
            : this(owner)
        {
            _parentStyle = parentStyle;
            _templateStyle = templateStyle;
        }

        public PageBreakInside PageBreakInside { get; private set;}

        /// <summary>
        /// Gets the font style.
        /// </summary>
        public ElementFontStyle Font
        {
            get { return _font; }
        }

        /// <summary>
        /// Gets the margin style.
        /// </summary>
        public MarginStyle Margin
        {
            get { return _margin; }
        }

        /// <summary>
        /// Gets the padding style.
        /// </summary>
        public MarginStyle Padding
        {
            get { return _padding; }
        }

        /// <summary>
        /// An explicit parent style wins. Otherwise the control tree is walked up to the nearest
        /// StylableControl, and its style becomes the parent. Null means no ancestor carries a
        /// style.
        /// </summary>
        internal ElementStyle ParentStyle
        {
            get
            {
                if (_parentStyle != null)
                    return _parentStyle;
                if (_owner == null)
                    return null;
                var owner = _owner.Parent;
                // The comparison with _owner stops the climb if an ancestor chain loops back to
                // the owning control.
                while (owner != null && (owner != _owner && !(owner is StylableControl))) 
                {
                    owner = owner.Parent;
                }
                if (owner != null && owner is StylableControl)
                    return ((StylableControl)owner).Style;
                return null;
            }
        }

        /// <summary>
        /// Gets the background color.
        /// </summary>
        public Color? BackgroundColor { get; private set; }

        /// <summary>
        /// Gets the horizontal control align.
        /// </summary>
        public HorizontalAlign HorizontalAlign { get; private set; }

        /// <summary>
        /// Gets the vertical control align.
        /// </summary>
        public VerticalAlign VerticalAlign { get; private set; }

        /// <summary>
        /// Gets the border.
        /// </summary>
        public BorderStyle Border
        {
            get
            {
                return _border;
            }
        }

        /// <summary>
        /// Gets the applied width
        /// </summary>
        public Size Width { get; private set; }

        /// <summary>
        /// Gets the applied height
        /// </summary>
        public Size Height { get; private set; }
        
        /// <summary>
        /// Sets the page break inside
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public ElementStyle SetPageBreakInside(PageBreakInside value)
        {
            PageBreakInside = value;
            return this;
        }

        /// <summary>
        /// Sets the background color.
        /// </summary>
        /// <param name="hexColor"></param>
        /// <returns></returns>
        public ElementStyle SetBackgroundColor(string hexColor)
        {
            BackgroundColor = ColorTranslator.FromHtml(hexColor);
            return this;
        }

        /// <summary>
        /// Sets the background color.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public ElementStyle SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
            return this;
        }

        /// <summary>
        /// Width and height start at Size.Empty, which AppliedStyle reads as unset and fills from
        /// templates.
        /// </summary>
        private ElementStyle SetWidth(float width, SizeType type)
        {
            Width = new Size(width, type);
            return this;
        }

        /// <summary>
        /// Sets the control width in millimeter.
        /// </summary>
        /// <param name="width"></param>
        /// <returns></returns>
        public ElementStyle SetWidthFromMillimeter(float width)
        {
            return SetWidth(width, SizeType.Millimeter);
        }

        /// <summary>
        /// Sets the control width in inch.
        /// </summary>
        /// <param name="width"></param>
        /// <returns></returns>
        public ElementStyle SetWidthFromInch(float width)
        {
            return SetWidth(width, SizeType.Inch);
        }

        /// <summary>
        /// Sets the control width in points.
        /// </summary>
        /// <param name="width"></param>
        /// <returns></returns>
        public ElementStyle SetWidthFromPoints(float width)
        {
            return SetWidth(width, SizeType.Points);
        }

        private ElementStyle SetHeight(float height, SizeType type)
        {
            Height = new Size(height, type);
            return this;
        }

        /// <summary>
        /// Sets the control height in millimeter.
        /// </summary>
        /// <param name="height"></param>
        /// <returns></returns>
        public ElementStyle SetHeightFromMillimeter(float height)
        {
            return SetHeight(height, SizeType.Millimeter);
        }

        /// <summary>
        /// Sets the control height in inch.
        /// </summary>
        /// <param name="height"></param>
        /// <returns></returns>
        public ElementStyle SetHeightFromInch(float height)
        {
            return SetHeight(height, SizeType.Inch);
        }

        /// <summary>
        /// Sets the control height in points.
        /// </summary>
        /// <param name="height"></param>
        /// <returns></returns>
        public ElementStyle SetHeightFromPoints(float height)
        {
            return SetHeight(height, SizeType.Points);
        }       

        /// <summary>
        /// Sets the control horizontal alignment.
        /// </summary>
        /// <param name="alignment"></param>
        /// <returns></returns>
        public ElementStyle SetHorizontalAlign(HorizontalAlign alignment)
        {
            HorizontalAlign = alignment;
            return this;
        }

        /// <summary>
        /// Sets the control vertical alignment.
        /// </summary>
        /// <param name="alignment"></param>
        /// <returns></returns>
        public ElementStyle SetVerticalAlign(VerticalAlign alignment)
        {
            VerticalAlign = alignment;
            return this;
        }

        /// <summary>
        /// Sets the control width and height
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public ElementStyle SetDimensions(float width, float height, SizeType type)
        {
            // Both dimensions use the same unit.
            Width = new Size(width, type);
            Height = new Size(height, type);
            return this;
        }
    }
}
