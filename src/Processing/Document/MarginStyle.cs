namespace CALRIBEX.TELRARA.Processing.Document
{
    /// <summary>
    /// Used for both margin and padding. A side stays at Size.Empty until a setter runs, and every
    /// setter replaces all four sides.
    /// </summary>
    public class MarginStyle
    {
        private ElementStyle _parent;
        public MarginStyle(ElementStyle parent)
        {
            _parent = parent;
            Left = Size.Empty;
            Right = Size.Empty;
            Top = Size.Empty;
            Bottom = Size.Empty;
        }

        public ElementStyle FromMillimeter(float value)
        {
            FromMillimeter(value, value, value, value);
            return _parent;
        }

        public ElementStyle FromMillimeter(float left, float right, float top, float bottom)
        {
            Left = new Size(left, SizeType.Millimeter);
            Right = new Size(right, SizeType.Millimeter);
            Top = new Size(top, SizeType.Millimeter);
            Bottom = new Size(bottom, SizeType.Millimeter);
            return _parent;
        }

        public ElementStyle FromInch(float value)
        {
            FromInch(value, value, value, value);
            return _parent;
        }

        public ElementStyle FromInch(float left, float right, float top, float bottom)
        {
            Left = new Size(left, SizeType.Inch);
            Right = new Size(right, SizeType.Inch);
            Top = new Size(top, SizeType.Inch);
            Bottom = new Size(bottom, SizeType.Inch);
            return _parent;
        }

        public ElementStyle FromPoints(float value)
        {
            FromPoints(value, value, value, value);
            return _parent;
        }

        public ElementStyle FromPoints(float left, float right, float top, float bottom)
        {
            Left = new Size(left, SizeType.Points);
            Right = new Size(right, SizeType.Points);
            Top = new Size(top, SizeType.Points);
            Bottom = new Size(bottom, SizeType.Points);
            return _parent;
        }

        public Size Left { get; private set; }
        public Size Top { get; private set; }
        public Size Right { get; private set; }
        public Size Bottom { get; private set; }

        public bool IsEmpty
        {
            get
            {
                // Empty only when all four sides equal Size.Empty. Whether an explicit zero counts
                // as empty depends on Size's equality.
                return Left == Size.Empty && Right == Size.Empty && Top == Size.Empty && Bottom == Size.Empty;
            }
        }
    }
}
