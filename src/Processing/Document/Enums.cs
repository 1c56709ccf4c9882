/*
 * Layout enums for document processing: page orientation, size units, alignment, positioning, font
 * style flags and page-break behavior.
 */
using System;

namespace CALRIBEX.TELRARA.Processing.Document
{
    public enum PageOrientation
    {
        Portrait,
        Landscape
    }

    public enum SizeType
    {
        Points,
        Millimeter,
        Inch,
        Unknown
    }

    public enum HorizontalAlign
    {
        Unspecified = -1,
        Left,
        Center,
        Right
    }

    /// <summary>
    /// Top, Middle and Bottom are 4 to 6, so apart from Unspecified they never share a number with
    /// a HorizontalAlign value.
    /// </summary>
    public enum VerticalAlign
    {
        Unspecified = -1,
        Top = 4,
        Middle = 5,
        Bottom = 6
    }

    public enum Position
    {
        Fixed,
        Relative
    }

    /// <summary>
    /// These flags reuse the System.Drawing.FontStyle bits (Bold 1, Italic 2, Underline 4,
    /// Strikeout 8), and Normal takes the next bit, 16.
    /// </summary>
    [Flags]
    public enum FontStyle
    {
        Undefined = -1,
        Bold = System.Drawing.FontStyle.Bold,
        Italic = System.Drawing.FontStyle.Italic,
        Underline = System.Drawing.FontStyle.Underline,
        Strike = System.Drawing.FontStyle.Strikeout,
        Normal = 16
    }

    public enum PageBreakInside
    {
        Auto,
        Avoid        
    }
}
