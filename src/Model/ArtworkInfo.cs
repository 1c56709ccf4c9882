using System;
using CALRIBEX.TELRARA.Model;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web.UI.WebControls;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Locates the stored image variants of one artwork; every accessor returns null when no name
    /// is set.
    /// </summary>
    public class ArtworkInfo
    {
        private string _name;
        private string _baseLocation;
        private string _baseUrl;
        private DateTime _lastModified;

        public ArtworkInfo()
        {
        }
        public ArtworkInfo(Guid id, string baseLocation, string baseUrl, string name, DateTime lastModified)
        {
            ID = id;

            _baseUrl = baseUrl;
            _baseLocation = baseLocation;
            _name = name;
            _lastModified = lastModified;

        }
        public byte[] GetThumbData()
        {
            if (!HasImage)
            {
                return null;
            }
            // Variant paths are baseLocation + folder + "/" + name, so baseLocation must end with
            // a separator.
            string url = String.Format("{0}thumbnail/{1}", _baseLocation, _name);
            return FileStore.Read(url);
        }

        public byte[] GetOriginalData()
        {
            if (!HasImage)
            {
                return null;
            }
            string url = String.Format("{0}original/{1}", _baseLocation, _name);
            return FileStore.Read(url);
        }

        public byte[] GetPreviewData()
        {
            if (!HasImage)
            {
                return null;
            }
            string url = String.Format("{0}preview/{1}", _baseLocation, _name);
            return FileStore.Read(url);
        }
        public byte[] GetOptimizedData()
        {
            if (!HasImage)
            {
                return null;
            }
            string url = String.Format("{0}optimized/{1}", _baseLocation, _name);
            return FileStore.Read(url);
        }
        public bool HasImage
        {
            get
            {
                return !string.IsNullOrEmpty(_name);
            }
        }
        public string Thumbnail
        {
            get 
            {
                if (!HasImage)
                {
                    return null;
                }
                // lastModified is passed on with the path, letting the URL change when the file
                // changes.
                return FileStore.GetUrl(_baseUrl, String.Format("{0}thumbnail/{1}", _baseLocation, _name), _name, true, _lastModified);
            }
        }
        public string Original
        {
            get 
            {
                if (!HasImage)
                {
                    return null;
                }
                return FileStore.GetUrl(_baseUrl, String.Format("{0}original/{1}", _baseLocation, _name), _name, true, _lastModified);
            }
        }
        public string Optimized
        {
            get 
            {
                if (!HasImage)
                {
                    return null;
                }
                return FileStore.GetUrl(_baseUrl, String.Format("{0}optimized/{1}", _baseLocation, _name), _name, true, _lastModified);
            }
        }

        public string Preview
        {
            get 
            {
                if (!HasImage)
                {
                    return null;
                }
                return FileStore.GetUrl(_baseUrl, String.Format("{0}preview/{1}", _baseLocation, _name), _name, true, _lastModified);
            }
        }

        public Guid ID
        {
            get;
            private set;
        }
        /// <summary>
        /// Unit values are truncated to int and their unit type is ignored, so 50% is used as 50
        /// pixels.
        /// </summary>
        public string GetAlternateSize(Unit width, Unit height)
        {
            return GetAlternateSize((int)width.Value, (int)height.Value);
        }
        public string GetAlternateSize(int width, int height)
        {
            if (string.IsNullOrEmpty(this.Original))
            {
                return null;
            }
            // Appends the size with "&", assuming the original URL already has a query string.
            return String.Format("{0}&s={1}x{2}", this.Original, width, height);
        }
        public string GetAlternateSize(Unit width, Unit height, ScaleMode mode)
        {
            return GetAlternateSize((int)width.Value, (int)height.Value, mode);
        }
        public string GetAlternateSize(int width, int height, ScaleMode mode)
        {
            if (string.IsNullOrEmpty(this.Original))
            {
                return null;
            }
            // The scale mode is sent as its integer value.
            return String.Format("{0}&s={1}x{2}&sm={3}", this.Original, width, height, (int)mode);
        }
        public byte[] GetAlternateSizeData(int width, int height)
        {
            // Defaults to cropping.
            return GetAlternateSizeData(width, height, ScaleMode.Crop);
        }
        public byte[] GetAlternateSizeData(int width, int height, ScaleMode mode)
        {
            // Without an image this passes null into the resizer.
            byte[] buf = this.GetOriginalData();
            return ImageResizer.Resize(buf, width, height, mode, Color.Transparent);
        }
    }
}
