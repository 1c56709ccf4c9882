using System;

namespace CALRIBEX.TELRARA.Processing.Document
{
    /// <summary>
    /// A measure stored with its unit; Points converts on each read.
    /// </summary>
    public class Size
    {
        public Size(float value, SizeType type)
        {
            Type                = type;
            Value               = value;
        }

        public static readonly Size Empty       = new Size(0, SizeType.Points);

        /// <summary>
        /// Liefert Punkte für einen Wert und einen Maß-Typ
        /// </summary>
        /// <param name="value"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static float GetPoints(float value, SizeType type)
        {
            // 1 mm = 72 / 25.4 = 2.8346457 pt, so 210 mm gives about 595.3 pt; 1 inch = 72 pt.
            switch (type)
            {
                case SizeType.Points:
                    return value;

                case SizeType.Millimeter:
                    return value * 2.8346457F;

                case SizeType.Inch:
                    return value * 72F;
            }
            // Reached for any SizeType other than the three handled here.
            throw new NotImplementedException();
        }

        public static Size FromMillimeter(float value)
        {
            return new Size(value, SizeType.Millimeter);
        }

        public static Size FromInch(float value)
        {
            return new Size(value, SizeType.Inch);
        }

        public static Size FromPoints(float value)
        {
            return new Size(value, SizeType.Points);
        }

        /// <summary>
        /// Zero and negative values count as no size.
        /// </summary>
        public bool HasSize                         { get { return Points > 0; } }

        /// <summary>
        /// Maß-Typ
        /// </summary>
        public SizeType Type                        { get; private set; }

        /// <summary>
        /// Messbetrag
        /// </summary>
        public float Value                          { get; private set; }

        /// <summary>
        /// Äquivalent in Postscript-Points
        /// </summary>
        public float Points
        {
            get
            {
                return GetPoints(Value, Type);
            }
        }
    }
}
