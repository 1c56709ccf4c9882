using System;
using System.Drawing;

namespace CALRIBEX.TELRARA.Model.CMS
{
    [Serializable]
    public class Style
    {
        public Style()
        {
        }

        public Style(Type type, Color backgroundColor, Color fontColor)
            : this()
        {
            // The short type name in lower case, e.g. a type Article gives "article"; the
            // namespace is dropped.
            this.Name = type.Name.ToLower();
            this.BackgroundColor = backgroundColor;
            this.FontColor = fontColor;
        }

        public Style(string name, Color backgroundColor, Color fontColor)
            : this()
        {
            this.Name = name;
            this.BackgroundColor = backgroundColor;
            this.FontColor = fontColor;
        }

        public string Name { get; private set; }

        public Color BackgroundColor { get; private set; }

        public Color FontColor { get; private set; }
    }
}
