/*
 * Collects strings in order and, when rendered, adds one styled paragraph per string to the
 * panel's elements before the panel's own rendering runs.
 */
using iTextSharp.text;
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Processing.Document.Controls
{

    public class TextBlock : Panel
    {
        /// <summary>
        /// A null entry renders as a bare newline, since null + "\n" is "\n".
        /// </summary>
        private List<string> _blocks = new List<string>();

        public TextBlock()
        {

        }

        public void AddText(string text)
        {
            _blocks.Add(text);
        }

        public TextBlock(string text)
        {
            _blocks.Add(text);
        }

        /// <summary>
        /// Each added string becomes its own paragraph with a trailing newline, styled from this
        /// block's style.
        /// </summary>
        protected override void Render()
        {
            foreach (var b in _blocks)
            {
                Font font = Document.GetFont(Style.AppliedStyle);
                var para = new iTextSharp.text.Paragraph(b + "\n", font);

               
                Document.ApplyParagraphStyle(para, Style.AppliedStyle);

                AddElement(para);
            }
            // Called after the loop, so every paragraph is already added when the panel renders.
            base.Render();
        }
    }
}
