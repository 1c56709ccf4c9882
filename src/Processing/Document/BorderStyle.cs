using System.Drawing;

namespace CALRIBEX.TELRARA.Processing.Document
{
    /// <summary>
    /// Four independent sides. The bulk setters apply the same width and colour to every side.
    /// </summary>
    public class BorderStyle
    {
        private ElementStyle _owner;

        /// <summary>
        /// Gets a value indicating whether none of the borders has a width.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return !Top.HasBorder && !Left.HasBorder && !Right.HasBorder && !Bottom.HasBorder;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the border is set.
        /// </summary>
        public bool IsSet
        {
            get
            {
                // The border counts as set when any one of its four sides is set.
                // A border with only one side set is treated as set.
                return Top.IsSet || Left.IsSet || Right.IsSet || Bottom.IsSet;
            }
        }

        /// <summary>
        /// Intitialize an instance of the BorderStyle class.
        /// </summary>
        public BorderStyle(ElementStyle owner)
        {
            _owner = owner;
            Top = new Border(owner);
            Left = new Border(owner);
            Right = new Border(owner);
            Bottom = new Border(owner);
        }

        /// <summary>
        /// Get the style of the top border.
        /// </summary>
        public Border Top { get; private set; }

        /// <summary>
        /// Get the style of the left border.
        /// </summary>
        public Border Left { get; private set; }

        /// <summary>
        /// Get the style of the right border.
        /// </summary>
        public Border Right { get; private set; }

        /// <summary>
        /// Get the style of the bottom border.
        /// </summary>
        public Border Bottom { get; private set; }

        /// <summary>
        /// Sets an empty border.
        /// </summary>
        public void None()
        {
            Left.None();
            Right.None();
            Top.None();
            Bottom.None();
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

        private ElementStyle Set(float width, SizeType type)
        {
            Left.Set(width, type);
            Right.Set(width, type);
            Top.Set(width, type);
            Bottom.Set(width, type);
            return _owner;
        }

        private ElementStyle Set(float width, SizeType type, string hexColor)
        {
            // The colour is parsed before any side changes, so a bad hex string leaves all four
            // sides as they were.
            var color = ColorTranslator.FromHtml(hexColor);
            Set(width, type, color);
            return _owner;
        }

        private ElementStyle Set(float width, SizeType type, Color color)
        {
            Left.Set(width, type, color);
            Right.Set(width, type, color);
            Top.Set(width, type, color);
            Bottom.Set(width, type, color);
            return _owner;
        }
    }
}
