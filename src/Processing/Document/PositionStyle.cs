using System;

namespace CALRIBEX.TELRARA.Processing.Document
{
    public class Coordinate 
    {
        public Coordinate(float x, float y, SizeType type)
        {
            X = new Size(x, type);
            Y = new Size(y, type);
        }

        public Size X {get; private set;}
        public Size Y { get; private set; }
        /// <summary>
        /// Shared instance; its setters are private, so it cannot be altered.
        /// </summary>
        public static readonly Coordinate Empty = new Coordinate(0f, 0f, SizeType.Points);
    }

    /// <summary>
    /// Relative by default. Each setter switches to Fixed and clears the two opposite sides, so at
    /// most one corner combination holds.
    /// </summary>
    public class PositionStyle
    {
        private ElementStyle _parent;

        public PositionStyle(ElementStyle parent)
        {
            _parent = parent;
            Type = Position.Relative;
            Left = Size.Empty;
            Right = Size.Empty;
            Top = Size.Empty;
            Bottom = Size.Empty;
        }

        public bool IsLeftTop
        {
            get
            {
                // Checks are made in the order left-top, right-top, left-bottom, right-bottom, so
                // the first match decides when several hold.
                return Left != Size.Empty && Top != Size.Empty;
            }
        }

        /// <summary>
        /// Page y grows upward from the bottom. The result is the element's lower-left corner: for
        /// a 842 pt page, Top 20 and height 100, y = 842 - 100 - 20 = 722.
        /// </summary>
        public Coordinate GetPositionMeasuredFromTopOfElement(PageSize size, float elementWidth, float elementHeight)
        {
            if (IsLeftTop)
            {
                var x = Left.Points;
                var y = size.Height.Points - elementHeight - Top.Points;
                return new Coordinate(x, y, SizeType.Points);
            }
            else if (IsRightTop)
            {
                var x = size.Width.Points - elementWidth - Right.Points;
                var y = size.Height.Points - elementHeight - Top.Points;
                return new Coordinate(x, y, SizeType.Points);
            }
            else if (IsLeftBottom)
            {
                var x = Left.Points;
                var y = Bottom.Points;
                return new Coordinate(x, y, SizeType.Points);
            }
            else if (IsRightBottom)
            {
                var x = size.Width.Points - elementWidth - Right.Points;
                var y = Bottom.Points;
                return new Coordinate(x, y, SizeType.Points);
            }
            // Reached while the element is still relative, when no corner pair is set.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gives the element's upper edge instead: with Bottom 30 and height 100, y = 130; for Top
        /// 20 on an 842 pt page, y = 822.
        /// </summary>
        public Coordinate GetPositionMeasuredFromBottomOfElement(PageSize size, float elementWidth, float elementHeight)
        {
            if (IsLeftTop)
            {
                var x = Left.Points;
                var y = size.Height.Points - Top.Points;
                return new Coordinate(x, y, SizeType.Points);
            }
            else if (IsRightTop)
            {
                var x = size.Width.Points - elementWidth - Right.Points;
                var y = size.Height.Points - Top.Points;
                return new Coordinate(x, y, SizeType.Points);
            }
            else if (IsLeftBottom)
            {
                var x = Left.Points;
                var y = Bottom.Points + elementHeight;
                return new Coordinate(x, y, SizeType.Points);
            }
            else if (IsRightBottom)
            {
                var x = size.Width.Points - elementWidth - Right.Points;
                var y = Bottom.Points + elementHeight;
                return new Coordinate(x, y, SizeType.Points);
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets a value indicating whether the element is bound to the left and bottom of the page.
        /// </summary>
        public bool IsLeftBottom
        {
            get
            {
                return Left != Size.Empty && Bottom != Size.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the element is bound to the right and bottom of the page.
        /// </summary>
        public bool IsRightBottom
        {
            get{
                return Right != Size.Empty && Bottom != Size.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the element is bound to the right and top of the page.
        /// </summary>
        public bool IsRightTop
        {
            get
            {
                return Right != Size.Empty && Top != Size.Empty;
            }
        }

        private ElementStyle SetLeftTop(float left, float top, SizeType type)
        {
            Type = Position.Fixed;
            Left = new Size(left, type);
            Top = new Size(top, type);
            Right = Size.Empty;
            Bottom = Size.Empty;
            return _parent;
        }

        private ElementStyle SetRightTop(float right, float top, SizeType type)
        {
            Type = Position.Fixed;
            Right = new Size(right, type);
            Top = new Size(top, type);
            Left = Size.Empty;
            Bottom = Size.Empty;
            return _parent;
        }

        private ElementStyle SetLeftBottom(float left, float bottom, SizeType type)
        {
            Type = Position.Fixed;
            Right = Size.Empty;
            Top = Size.Empty;
            Left = new Size(left, type);
            Bottom = new Size(bottom, type);
            return _parent;
        }

        private ElementStyle SetRightBottom(float right, float bottom, SizeType type)
        {
            Type = Position.Fixed;
            Right = new Size(right, type);
            Top = Size.Empty;
            Left = Size.Empty;
            Bottom = new Size(bottom, type);
            return _parent;
        }

        public ElementStyle SetLeftTopFromMillimeter(float left, float top)
        {
            return SetLeftTop(left, top, SizeType.Millimeter);
        }

        public ElementStyle SetRightTopFromMillimeter(float right, float top)
        {
            return SetRightTop(right, top, SizeType.Millimeter);
        }

        public ElementStyle SetLeftBottomFromMillimeter(float left, float bottom)
        {
            return SetLeftBottom(left, bottom, SizeType.Millimeter);
        }

        public ElementStyle SetRightBottomFromMillimeter(float right, float bottom)
        {
            return SetRightBottom(right, bottom, SizeType.Millimeter);
        }

        public ElementStyle SetLeftTopFromInch(float left, float top)
        {
            return SetLeftTop(left, top, SizeType.Inch);
        }

        public ElementStyle SetRightTopFromInch(float right, float top)
        {
            return SetRightTop(right, top, SizeType.Inch);
        }

        public ElementStyle SetLeftBottomFromInch(float left, float bottom)
        {
            return SetLeftBottom(left, bottom, SizeType.Inch);
        }

        public ElementStyle SetRightBottomFromInch(float right, float bottom)
        {
            return SetRightBottom(right, bottom, SizeType.Inch);
        }

        public ElementStyle SetLeftTopFromPoints(float left, float top)
        {
            return SetLeftTop(left, top, SizeType.Points);
        }

        public ElementStyle SetRightTopFromPoints(float right, float top)
        {
            return SetRightTop(right, top, SizeType.Points);
        }

        public ElementStyle SetLeftBottomFromPoints(float left, float bottom)
        {
            return SetLeftBottom(left, bottom, SizeType.Points);
        }

        public ElementStyle SetRightBottomFromPoints(float right, float bottom)
        {
            return SetRightBottom(right, bottom, SizeType.Points);
        }

        public Position Type {get; private set;}
        public Size Left {get; private set;}
        public Size Right {get; private set;}
        public Size Top {get; private set;}
        public Size Bottom {get; private set;}
    }
}
