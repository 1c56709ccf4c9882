using System;

namespace CALRIBEX.TELRARA.Processing.Document
{
    /// <summary>
    /// Page format in PDF points (1 inch = 72 points), width before height as portrait. Each side
    /// keeps the unit it was given and converts on reading.
    /// </summary>
    public class PageSize
    {
        /// <summary>
        /// Liefert ein Format anhand seiner Breite und Höhe
        /// </summary>
        /// <param name="width">Breite in Punkten</param>
        /// <param name="height">Höhe in Punkten</param>
        public PageSize(float width, float height)
        {
            // Both sides are kept in points, so 612 x 792 reads back as 8.5 x 11 inches.
            Width   = new Size(width, SizeType.Points);
            Height  = new Size(height, SizeType.Points);
        }

        /// <summary>
        /// Erstellt ein Format anhand seiner Breite und Höhe
        /// </summary>
        /// <param name="width">Breite</param>
        /// <param name="height">Höhe</param>
        /// <param name="type">Maßeinheit für die Angaben</param>
        public PageSize(float width, float height, SizeType type)
        {
            // The unit stays with each Size; converting to points happens on each read of Points,
            // so an A4 given as 210 x 297 mm yields roughly 595.3 x 841.9 points.
            Width = new Size(width, type);
            Height = new Size(height, type);
        }

        /// <summary>
        /// Liefert die Seitenbreite
        /// </summary>
        public Size Width                                   { get; private set; }
        /// <summary>
        /// Liefert die Seitenhöhe
        /// </summary>
        public Size Height                                  { get; private set; }

        #region Fixed values
        /// <summary>Letter format 8.5 x 11"</summary>
        public static readonly PageSize LETTER              = new PageSize(612, 792);
        /// <summary>notepad 7.5 x 10"</summary>
        public static readonly PageSize NOTE                = new PageSize(540, 720);
        /// <summary>Legal format 8.5 x 14"</summary>
        public static readonly PageSize LEGAL               = new PageSize(612, 1008);
        /// <summary>Tabloid format 11 x 17"</summary>
        public static readonly PageSize TABLOID             = new PageSize(792, 1224);
        /// <summary>Executive format 7.25 x 10.5"</summary>
        public static readonly PageSize EXECUTIVE           = new PageSize(522, 756);
        /// <summary>Postcard format 3.937 x 5.866"</summary>
        public static readonly PageSize POSTCARD            = new PageSize(283, 416);
        /// <summary>ISO A0 paper 841 x 1189 mm</summary>
        public static readonly PageSize A0                  = new PageSize(2384, 3370); 
        /// <summary>ISO A1 paper 594 x 841 mm</summary>
        public static readonly PageSize A1                  = new PageSize(1684, 2384); 
        /// <summary>ISO A2 paper 420 x 594 mm</summary>
        public static readonly PageSize A2                  = new PageSize(1191, 1684); 
        /// <summary>ISO A3 paper 297 x 420 mm</summary>
        public static readonly PageSize A3                  = new PageSize(842, 1191); 
        /// <summary>ISO A4 paper 210 x 297 mm</summary>
        public static readonly PageSize A4                  = new PageSize(595, 842); 
        /// <summary>ISO A5 paper 148 x 210 mm</summary>
        public static readonly PageSize A5                  = new PageSize(420, 595); 
        /// <summary>ISO A6 paper 105 x 148 mm</summary>
        public static readonly PageSize A6                  = new PageSize(297, 420); 
        /// <summary>ISO A7 paper 74 x 105 mm</summary>
        public static readonly PageSize A7                  = new PageSize(210, 297); 
        /// <summary>ISO A8 paper 52 x 74 mm</summary>
        public static readonly PageSize A8                  = new PageSize(148, 210); 
        /// <summary>ISO A9 paper 37 x 52 mm</summary>
        public static readonly PageSize A9                  = new PageSize(105, 148); 
        /// <summary>ISO A10 paper 26 x 37 mm</summary>
        public static readonly PageSize A10                 = new PageSize(73, 105); 
        /// <summary>ISO B0 paper 1000 x 1414 mm</summary>
        public static readonly PageSize B0                  = new PageSize(2834, 4008); 
        /// <summary>ISO B1 paper 707 x 1000 mm</summary>
        public static readonly PageSize B1                  = new PageSize(2004, 2834); 
        /// <summary>ISO B2 paper 500 x 707 mm</summary>
        public static readonly PageSize B2                  = new PageSize(1417, 2004); 
        /// <summary>ISO B3 paper 353 x 500 mm</summary>
        public static readonly PageSize B3                  = new PageSize(1000, 1417); 
        /// <summary>ISO B4 paper 250 x 353 mm</summary>
        public static readonly PageSize B4                  = new PageSize(708, 1000); 
        /// <summary>ISO B5 paper 176 x 250 mm</summary>
        public static readonly PageSize B5                  = new PageSize(498, 708); 
        /// <summary>ISO B6 paper 125 x 176 mm</summary>
        public static readonly PageSize B6                  = new PageSize(354, 498); 
        /// <summary>ISO B7 paper 88 x 125 mm</summary>
        public static readonly PageSize B7                  = new PageSize(249, 354); 
        /// <summary>ISO B8 paper 62 x 88 mm</summary>
        public static readonly PageSize B8                  = new PageSize(175, 249); 
        /// <summary>ISO B9 paper 44 x 62 mm</summary>
        public static readonly PageSize B9                  = new PageSize(124, 175); 
        /// <summary>ISO B10 paper 31 x 44 mm</summary>
        public static readonly PageSize B10                 = new PageSize(87, 124); 
        /// <summary>ARCH E 36 x 48 in</summary>
        public static readonly PageSize ARCH_E              = new PageSize(2592, 3456); 
        /// <summary>ARCH D 24 x 36 in</summary>
        public static readonly PageSize ARCH_D              = new PageSize(1728, 2592); 
        /// <summary>ARCH C 18 x 24 in</summary>
        public static readonly PageSize ARCH_C              = new PageSize(1296, 1728); 
        /// <summary>ARCH B 12 x 18 in</summary>
        public static readonly PageSize ARCH_B              = new PageSize(864, 1296); 
        /// <summary>ARCH A 9 x 12 in</summary>
        public static readonly PageSize ARCH_A              = new PageSize(648, 864); 
        /// <summary>US Folio format 8.5 x 13 in</summary>
        public static readonly PageSize FLSA                = new PageSize(612, 936);
        /// <summary>European Folio format 9 x 13 in</summary>
        public static readonly PageSize FLSE                = new PageSize(648, 936);
        /// <summary>Half Letter 5.5 x 8.5 in</summary>
        public static readonly PageSize HALFLETTER          = new PageSize(396, 612);
        /// <summary>US Tabloid 11 x 17 in</summary>
        public static readonly PageSize _11X17              = new PageSize(792, 1224);
        /// <summary>ID-1 format 85.6 x 53.98 mm (3 3/8 x 2 1/8 inch)</summary>
        public static readonly PageSize ID_1                = new PageSize(242.65f, 153);
        /// <summary>ID-2 format DIN A7 74 x 105 mm (105 x 74 mm)</summary>
        public static readonly PageSize ID_2                = new PageSize(297, 210);
        /// <summary>ID-3 format DIN B6 88 x 125 mm (125 x 88 mm)</summary>
        public static readonly PageSize ID_3                = new PageSize(354, 249);
        /// <summary>US Ledger 17 x 11 in (or 432 mm x 279 mm)</summary>
        public static readonly PageSize LEDGER              = new PageSize(1224, 792);
        /// <summary>Crown format 189mm x 246mm (7.44in x 9.69in)</summary>
        public static readonly PageSize CROWN_QUARTO        = new PageSize(535, 697);
        /// <summary>Large Crown format 201mm x 254mm (8.12in x 10in)</summary>
        public static readonly PageSize LARGE_CROWN_QUARTO  = new PageSize(569, 731);
        /// <summary>Demy format 219mm x 276mm (8.63in x 10.87in)</summary>
        public static readonly PageSize DEMY_QUARTO         = new PageSize(620, 782);
        /// <summary>Royal format 232mm x 289mm (9.13in x 11.38in)</summary>
        public static readonly PageSize ROYAL_QUARTO        = new PageSize(671, 884);
        /// <summary>Crown format 123mm x 189mm (4.86in  7.43in)</summary>
        public static readonly PageSize CROWN_OCTAVO        = new PageSize(348, 527);
        /// <summary>Large Crown format 129mm x 198mm (5.06in x 7.8in)</summary>
        public static readonly PageSize LARGE_CROWN_OCTAVO  = new PageSize(365, 561);
        /// <summary>Demy format 138mm x 216mm (5.43in x 8.5in)</summary>
        public static readonly PageSize DEMY_OCTAVO         = new PageSize(391, 612);
        /// <summary>Royal format 156mm x 234mm (6.13in x 9.21in)</summary>
        public static readonly PageSize ROYAL_OCTAVO        = new PageSize(442, 663);
        /// <summary>Small paperback format 111mm x 178mm (4.37in x 7in)</summary>
        public static readonly PageSize SMALL_PAPERBACK     = new PageSize(314, 504);
        /// <summary>Penguin small paperback format  111mm x 181mm (4.38in x 7.12in)</summary>
        public static readonly PageSize PENGUIN_SMALL_PAPERBACK = new PageSize(314, 513);
        /// <summary>Penguin large paperback format  129mm x 198mm (5.06in x 7.8in)</summary>
        public static readonly PageSize PENGUIN_LARGE_PAPERBACK = new PageSize(365, 561);
        #endregion
    }
}
