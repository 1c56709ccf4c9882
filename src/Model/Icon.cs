using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Represents an icon.
    /// </summary>
    [DataContract]
    [Serializable]
    public class Icon
    {
        /// <summary>
        /// Marks an entry in an icon sheet, given as "library:path[width,height](column,row)".
        /// </summary>
        private const string LIBRARY_PREFIX = "library:";

        private Icon()
        {
        }

        /// <summary>
        /// Parses the string form used by the implicit conversion. Empty input means no icon at
        /// position 0,0. Library input sets size and position from the sheet. Any other text is a
        /// plain URL with X and Y set to -1.
        /// </summary>
        private Icon(string url)
        {
            if( string.IsNullOrEmpty(url) )
            {
                Url = "";
                X = 0;
                Y = 0;
            }
            else if( url.StartsWith(LIBRARY_PREFIX) )
            {
                try
                {
                    // The size sits between "[" and "]". indexOfClose holds the length of the part
                    // between them, not the index of the closing bracket.
                    var indexOfOpen = url.IndexOf("[");
                    var indexOfClose = url.IndexOf("]") - indexOfOpen - 1;

                    var items = url.Substring(indexOfOpen + 1, indexOfClose).Split(',');

                    var width = items[0].Trim();
                    var height = items[1].Trim();

                    Width = int.Parse(width, CultureInfo.InvariantCulture);
                    Height = int.Parse(height, CultureInfo.InvariantCulture);

                    var indexOfBracket = indexOfOpen;

                    // The position sits between "(" and ")", parsed the same way as the size.
                    indexOfOpen = url.IndexOf("(");
                    indexOfClose = url.IndexOf(")") - indexOfOpen - 1;

                    items = url.Substring(indexOfOpen + 1, indexOfClose).Split(',');

                    var indexOf = indexOfOpen;

                    // The path ends at whichever of "[" or "(" comes first, so the two groups may
                    // appear in either order.
                    if (indexOfBracket < indexOf)
                    {
                        indexOf = indexOfBracket;
                    }

                    url = url.Substring(LIBRARY_PREFIX.Length, indexOf - LIBRARY_PREFIX.Length).Trim();

                    var x = items[0].Trim();
                    var y = items[1].Trim();

                    Url = url;

                    // Column and row are written 1-based and stored 0-based, e.g. "(3,25)" gives X
                    // 2 and Y 24.
                    var nX = int.Parse(x) - 1;
                    var nY = int.Parse(y) - 1;
                    X = nX;
                    Y = nY;
                }
                catch (Exception ex)
                {
                    // Any parse or index failure is wrapped so the message shows the icon string
                    // that failed.
                    throw new Exception(
                        string.Format("The icon url '{0}' is invalid. Please check the url format and try again.", url), ex);
                }
            }
            else
            {
                Url = url;
                X = -1;
                Y = -1;
            }

            // Every branch resolves the URL through the application, so the empty URL also passes
            // through GetUrl.
            Url = Application.GetUrl(Url);
        }
       
        public Icon(string url, int width, int height)
        {
            Url = Application.GetUrl(url);
            Width = width;
            Height = height;
            X = 0;
            Y = 0;
        }

        public Icon(string url, int width, int height, int x, int y)
        {
            Url = Application.GetUrl(url);
            Width = width;
            Height = height;
            X = x;
            Y = y;
        }

        [DataMember]
        public string Url { get; private set; }
        [DataMember]
        public int X { get; private set; }
        [DataMember]
        public int Width { get; private set; }
        [DataMember]
        public int Height { get; private set; }
        [DataMember]
        public int Y { get; private set; }

        #region Converters

        /// <summary>
        /// Lets an icon be written as a string, for example in attribute values, and parsed by the
        /// private constructor.
        /// </summary>
        public static implicit operator Icon(string value)
        {
            return new Icon(value);
        }

        #endregion

    }
}
