using System.Drawing;

namespace CALRIBEX.TELRARA.Processing.Document
{
    /// <summary>
    /// One side of a border. Its setters return the owning ElementStyle so calls can be chained.
    /// </summary>
    public class Border
    {
        private ElementStyle _owner;

        public Border(ElementStyle owner)
        {
            _owner = owner;
            // Until a width is set, the side is not marked as set and has no visible border.
            Width = Size.Empty;
            Color = Color.Black;
        }

        /// <summary>
        /// Sets an empty border.
        /// </summary>
        public void None()
        {
            // Marks the side as set with zero width, so template resolution stops here instead of
            // taking a template's border.
            IsSet = true;
            Set(0, SizeType.Points, Color.Black);
        }

        /// <summary>
        /// Gets a value indicating whether the border has border width greater than zero.
        /// </summary>
        public bool HasBorder
        {
            get
            {
                // A side counts as drawn only when its width converted to points is above zero.
                return Width.Points > 0;
            }
        }

        internal ElementStyle Set(float width, SizeType type)
        {
            IsSet = true;
            Width = new Size(width, type);
            return (_owner);
        }

        internal ElementStyle Set(float width, SizeType type, Color color)
        {
            Set(width, type);
            Color = color;
            return (_owner);
        }

        internal ElementStyle Set(float width, SizeType type, string hexColor)
        {
            Set(width, type);
            // FromHtml throws on a string it cannot parse, after the width has already been
            // changed.
            Color = ColorTranslator.FromHtml(hexColor);
            return (_owner);
        }

        public ElementStyle FromMillimeter(float width)
        {
            return Set(width, SizeType.Millimeter);
        }

        public ElementStyle FromMillimeter(float width, Color color)
        {
            return Set(width, SizeType.Millimeter, color);
        }

        public ElementStyle FromMillimeter(float width, string hexColor)
        {
            return Set(width, SizeType.Millimeter, hexColor);
        }

        public ElementStyle FromInch(float width)
        {
            return Set(width, SizeType.Inch);
        }

        public ElementStyle FromInch(float width, Color color)
        {
            return Set(width, SizeType.Inch, color);
        }

        public ElementStyle FromInch(float width, string hexColor)
        {
            return Set(width, SizeType.Inch, hexColor);
        }

        public ElementStyle FromPoints(float width)
        {
            return Set(width, SizeType.Points);
        }

        public ElementStyle FromPoints(float width, Color color)
        {
            return Set(width, SizeType.Points, color);
        }

        public ElementStyle FromPoints(float width, string hexColor)
        {
            return Set(width, SizeType.Points, hexColor);
        }

        public Color Color { get; private set; }

        public Size Width { get; private set; }

        public bool IsSet { get; private set; }
    }
}
