using System.Drawing;

namespace CALRIBEX.TELRARA.Processing.Document
{
    /// <summary>
    /// Unset markers: Size and LineHeight are -1, Style is Undefined, and Color, Family and
    /// CustomTTFFontFamily are null. AppliedStyle relies on these values to detect inheritance.
    /// </summary>
    public class ElementFontStyle
    {
        private ElementStyle _parent;
        private float _lineHeight = -1;
       
        public ElementFontStyle(ElementStyle parent)
        {
            _parent = parent;
            Size = -1;
            Style = FontStyle.Undefined;
        }

        public ElementStyle SetStyle(FontStyle value)
        {
            Style = value;
            return _parent;
        }

        public ElementStyle SetColor(string hexColor)
        {
            Color = ColorTranslator.FromHtml(hexColor);
            return _parent;
        }

        public ElementStyle SetColor(Color color)
        {
            Color = color;
            return _parent;
        }

        public ElementStyle SetFamily(FontFamily family)
        {
            Family = family;
            return _parent;
        }

        /// <summary>
        /// Only the location string is stored. The file is not opened or checked here.
        /// </summary>
        public ElementStyle SetFamilyFromTTF(string location)
        {
            CustomTTFFontFamily = location;
            return _parent;
        }

        public ElementStyle SetSize(float size)
        {
            Size = size;
            return _parent;
        }

        /// <summary>
        /// No range check is made; passing -1 makes the line height count as unset again.
        /// </summary>
        public ElementStyle SetLineHeight(float lineHeight)
        {
            LineHeight = lineHeight;
            return _parent;
        }

        public FontStyle Style { get; private set; }

        public Color? Color { get; private set; }

        public string CustomTTFFontFamily { get; private set; }

        public FontFamily Family { get; private set; }

        public float Size { get; private set; }

        public float LineHeight 
        { 
            get
            {
                return _lineHeight;
            }
            private set
            {
                _lineHeight = value;
            }
        }
    }
}
