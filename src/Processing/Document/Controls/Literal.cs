namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    using iTextSharp = iTextSharp.text;

    public class Literal : Control
    {

        public Literal()    : base() { }
        public Literal(string text)
            : this()
        {
            Text            = text;
        }

        /// <summary>
        /// Liefert oder definiert den Textinhalt dieses Elements
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Children render before the text, so their output comes first. An ancestor with a style
        /// must exist, or GetStyle returns null.
        /// </summary>
        protected override void Render()
        {
            base.Render();
            var ph          = new iTextSharp.Phrase(this.Text);
            var style       = GetStyle();

            Document.ApplyPhraseStyle(ph, style.AppliedStyle);
            AddElement(ph);
        }
    }
}
