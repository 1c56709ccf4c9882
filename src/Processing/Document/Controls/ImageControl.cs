using iTextSharp.text;

namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    using iTextSharp = iTextSharp.text;

    public class ImageControl : StylableControl
    {

        public byte[] Image { get; set; }


        /// <summary>
        /// With no image set, nothing renders and the children are skipped too.
        /// </summary>
        protected override void Render()
        {
            if (Image == null)
                return;

            Size width                  = this.Style.AppliedStyle.Width;
            Size height                 = this.Style.AppliedStyle.Height;
            var img                     = iTextSharp.Image.GetInstance(this.Image);

            // With only one side given, scaling keeps the aspect ratio. For example, 100 pt wide
            // on a 400 pt image means 25 percent. With both sides given, the image is stretched to
            // fit. With neither given, the image fills the parent's content width.
            if (width.HasSize && !height.HasSize)
            {
                // anhand der Breite skalieren
                float s                 = width.Points / img.Width * 100;
                img.ScalePercent(s);
            }
            else if (height.HasSize && !width.HasSize)
            {
                // anhand der Höhe skalieren
                float s                 = height.Points / img.Height * 100;
                img.ScalePercent(s);
            }
            else if (height.HasSize && width.HasSize)
            {
                // auf vorgegebene Maße fixieren
                img.ScaleAbsolute(width.Points, height.Points);
            }
            else
            {
                // auf volle Breite skalieren
                var percent             = Parent.ContentWidth / img.Width * 100;
                img.ScalePercent(percent);
            }

            AddElement(img);
            base.Render();
        }        
    }
}
