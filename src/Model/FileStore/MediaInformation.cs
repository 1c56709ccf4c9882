using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.FileStore {
    /// <summary>
    /// An object that represents data relating to a media item.
    /// </summary>
    [PersistedEntity(PersistMode = PersistMode.RootClass)]
    [AvailablePermission(AuthorizationLevel.None)]
    public class MediaInformation : StorableObject {

        /// <summary>
        /// An empty instance of the <see cref="MediaInformation"/> object.
        /// </summary>
        public static readonly MediaInformation Empty = new MediaInformation();

        /// <summary>
        /// Both sizes are computed on first use and cached; Size.Empty means not yet computed.
        /// </summary>
        private Size _optimizedSize;
        private Size _previewSize;

        /// <summary>
        /// Gets the relative location of the directory containing the files.
        /// </summary>
        public virtual string BaseLocation {
            get { return string.Format("{0}/{1}/", "media", this.Index); }
        }

        /// <summary>
        /// Gets the mime type of the file.
        /// </summary>
        public virtual string MimeType {
            get { return MimeTypeRetriever.GetMimeTypeFromFileName(this.FileName); }
        }

        /// <summary>
        /// Gets the default preview size of the image, based on the size of the <see cref="OptimizedSize"/>.
        /// </summary>
        /// <remarks>
        /// Defaults to 250x165 when no optimized size is known.
        /// </remarks>
        protected virtual Size PreviewSize {
            get {
                // A computed height of zero leaves the cache empty, so the calculation runs again
                // on the next call.
                if(_previewSize == Size.Empty) {
                    if(this.OptimizedSize.Width == 0 || this.OptimizedSize.Height == 0) {
                        // Used when the group has no known destination size.
                        _previewSize = new Size(250, 165);
                    } else {
                        // Keeps the optimized aspect ratio at a width of 250; for an optimized
                        // size of 800x600 the height is 250 / (800/600) = 187.
                        _previewSize = new Size(250, (int)(250 / ((double)this.OptimizedSize.Width / (double)this.OptimizedSize.Height)));
                    }
                }
                return _previewSize;
            }
        }

        /// <summary>
        /// Gets the optimized dimensions of the image.
        /// </summary>
        protected virtual Size OptimizedSize {
            get {
                if(_optimizedSize == Size.Empty) {
                    // The destination size depends on the owner's type and the media group, so
                    // both must be set before first use.
                    Type ownerType = EntityStore.GetStoreType(EntityStore.Load(this.Owner));
                    _optimizedSize = MediaStore.GetMediaGroupDestinationSize(ownerType, this.MediaGroupName);
                }

                return _optimizedSize;
            }
        }

        /// <summary>
        /// The media group to which the attached file belongs.
        /// </summary>
        [PersistedState]
        public virtual string MediaGroupName { get; set; }

        /// <summary>
        /// The name of the file.
        /// </summary>
        [PersistedState]
        public virtual string FileName { get; set; }

        /// <summary>
        /// The left most coordinate of the defining rectangle.
        /// </summary>
        [PersistedState]
        public virtual int X { get; set; }

        /// <summary>
        /// The top most coordinate of the defining rectangle.
        /// </summary>
        [PersistedState]
        public virtual int Y { get; set; }

        /// <summary>
        /// The width of the defining rectangle.
        /// </summary>
        [PersistedState]
        public virtual int Width { get; set; }

        /// <summary>
        /// The height of the defining rectangle.
        /// </summary>
        [PersistedState]
        public virtual int Height { get; set; }

        /// <summary>
        /// The owner of the attachment (i.e. the id of the entity that owns the attachment).
        /// </summary>
        [PersistedState]
        public virtual Guid Owner { get; set; }

        #region Data Methods

        /// <summary>
        /// Gets the original media image as a stream of bytes.
        /// </summary>
        /// <returns>
        /// A stream representing the original media image.
        /// </returns>
        public virtual byte[] GetOriginalData() {


            if (!this.HasImage) {
                return null;
            }

            // Reads the untouched uploaded file, ignoring the defining rectangle.
            return FileStore.Read(string.Format("{0}{1}", this.BaseLocation, this.FileName));
        }

        /// <summary>
        /// Gets the optimized media image as a stream of bytes.
        /// </summary>
        /// <returns>
        /// A stream representing the optimized media image.
        /// </returns>
        public virtual byte[] GetOptimizedData() {


            if (!this.HasImage) {
                return null;
            }

            // The result applies both the group's destination size and the stored crop rectangle.
            return this.GetAlternateSizeData(this.OptimizedSize);
        }

        /// <summary>
        /// Gets a value indicating whether this instance has an image attached.
        /// </summary>
        /// <value><c>true</c> if this instance has an image; otherwise, <c>false</c>.</value>
        public virtual bool HasImage{
            get { 
                // Checks the disk on every call; a record whose file is gone counts as having no
                // image.
                return FileStore.Exists(this.FileLocation); 
            }
        }
        #endregion

        #region URL 

        /// <summary>
        /// Gets the URL of the main image.
        /// </summary>
        public virtual string Original{
            get {

                if (!this.HasImage) {
                    return null;
                }

                // The last modified date goes into the URL so a replaced image gets a new address.
                return Application.GetUrl(UriPath, FileStore.GetLastModifiedDate(this.FileLocation));
            }
        }

        /// <summary>
        /// Gets the file location of the file located on disk.
        /// </summary>
        public virtual string FileLocation {
            get { return string.Format("{0}{1}", this.BaseLocation, this.FileName); }
        }

        /// <summary>
        /// Gets the URI path of the file.
        /// </summary>
        /// <value>The URI path.</value>
        protected virtual string UriPath {
            // Relative to the listen path; the original URL applies the application URL.
            get { return string.Format(ArtworkStore.URL_FORMAT_STRING, this.Index); }
        }

        /// <summary>
        /// Gets the URL of the optimized image.
        /// </summary>
        public virtual string Optimized{
            get {

                if (!this.HasImage) {
                    return null;
                }

                return this.GetAlternateSize(this.OptimizedSize);
            }
        }

        /// <summary>
        /// Gets the URL of the image without resizing, limited to the defining rectangle.
        /// </summary>
        public virtual string OptimizedBase {
            get {

                if (!this.HasImage) {
                    return null;
                }

                // An empty size adds no size parameter, so only the defining rectangle, if any,
                // applies.
                return this.GetAlternateSize(Size.Empty);
            }
        }

        /// <summary>
        /// Gets a alternate size of the original image.
        /// </summary>
        /// <param name="size">The desired size of the image to return.</param>
        /// <returns>The url pointing to the image of the dimensions <paramref name="size"/>.</returns>
        public virtual string GetAlternateSize(Size size) {
            return this.GetAlternateSize(size.Width, size.Height);
        }

        /// <summary>
        /// Gets a alternate size of the original image, 
        /// </summary>
        /// <param name="width">The width of the alternate size.</param>
        /// <returns>The url pointing to the image of the dimensions <paramref name="width"/>x and the ratio of the optimized size.</returns>
        public virtual string GetAlternateSizeByWidth(int width) {
            // Keeps the optimized aspect ratio: width 400 with an 800x600 optimized size gives 400
            // / (800/600) = 300. When the optimized size has a zero side no ratio is known, the
            // height is 0 and no size is sent.
            double height = (this.OptimizedSize.Width == 0 || this.OptimizedSize.Height == 0) ? 0 : width / ((double)this.OptimizedSize.Width / (double)this.OptimizedSize.Height);
            return this.GetAlternateSize(width, Convert.ToInt32(height));
        }

        /// <summary>
        /// Gets a alternate size of the original image, 
        /// </summary>
        /// <param name="width">The width of the alternate size.</param>
        /// <param name="height">The height of the alternate size.</param>
        /// <returns>The url pointing to the image of the dimensions <paramref name="width"/>x<paramref name="height"/>.</returns>
        public virtual string GetAlternateSize(int width, int height) {
            return this.GetAlternateSize(width, height, ScaleMode.Crop);
        }

        /// <summary>
        /// Gets a alternate size of the original image. 
        /// </summary>
        /// <param name="width">The width of the alternate size.</param>
        /// <param name="height">The height of the alternate size.</param>
        /// <param name="mode">The <see cref="ScaleMode"/> to use when generating the new image.</param>
        /// <returns>The url pointing to the image of the dimensions <paramref name="width"/>x<paramref name="height"/> that uses <paramref name="mode"/> to create the image.</returns>
        public virtual string GetAlternateSize(int width, int height, CALRIBEX.TELRARA.Model.FileStore.ScaleMode mode) {

            // No image on disk means no URL at all, rather than a link to a missing file.
            if (string.IsNullOrEmpty(this.Original)) {
                return null;
            }

            var pairs = new Dictionary<string, string>();

            // Size is sent only when both sides are positive; a zero or negative side keeps the
            // image's own size.
            if(width > 0 && height > 0) {
                pairs.Add("size", string.Format("{0}x{1}", width, height));
            }

            // Crop is the default, so the mode is included only when it differs.
            if(mode != ScaleMode.Crop) {
                pairs.Add("resizemode", ((int)mode).ToString());
            }

            // Any non-zero part of the rectangle sends the whole rectangle, e.g.
            // "area=10,20,300,200".
            if(this.X > 0 || this.Y > 0 || this.Width > 0 || this.Height > 0) {
                pairs.Add("area", string.Format("{0},{1},{2},{3}", this.X, this.Y, this.Width, this.Height));
            }

            string querystring = "";
            foreach(var pair in pairs) {

                // Parameters are joined with "&" in the order they were added: size, resize mode,
                // area.
                if(string.IsNullOrEmpty(querystring)) {
                    querystring = string.Format("{0}={1}", pair.Key, pair.Value);
                } else {
                    querystring = string.Format("{0}&{1}={2}", querystring, pair.Key, pair.Value);
                }
            }

            // With nothing to change the plain original URL is returned.
            if(string.IsNullOrEmpty(querystring)) {
                return this.Original;
            }

            // The original URL may already carry a query, such as the modification stamp, so the
            // new parameters are appended with "&" instead of a second "?".
            if(this.Original.Contains("?")) {
                return string.Format("{0}&{1}", this.Original, querystring);
            }

            return string.Format("{0}?{1}", this.Original, querystring);
        }

        /// <summary>
        /// Gets a alternate size of the original image, 
        /// </summary>
        /// <param name="width">The width of the alternate size.</param>
        /// <param name="height">The height of the alternate size.</param>
        /// <returns>Raw data of a resized image of <paramref name="width"/>x<paramref name="height"/>.</returns>
        public virtual byte[] GetAlternateSizeData(int width, int height) {
            return this.GetAlternateSizeData(width, height, ScaleMode.Crop);
        }

        /// <summary>
        /// Gets a alternate size of the original image, 
        /// </summary>
        /// <param name="size">The dimensions of the alternate size.</param>
        /// <returns>Raw data of a resized image of the dimensions <paramref name="size"/>.</returns>
        public virtual byte[] GetAlternateSizeData(Size size) {
            return this.GetAlternateSizeData(size.Width, size.Height, this.X, this.Y, this.Width, this.Height, ScaleMode.Crop);
        }

        /// <summary>
        /// Gets a alternate size of the original image. 
        /// </summary>
        /// <param name="width">The width of the alternate size.</param>
        /// <param name="height">The height of the alternate size.</param>
        /// <param name="mode">The <see cref="ScaleMode"/> to use when generating the new image.</param>
        /// <returns>Raw data of a resized image of <paramref name="width"/>x<paramref name="height"/> that uses <paramref name="mode"/> to create the image.</returns>
        public virtual byte[] GetAlternateSizeData(int width, int height, ScaleMode mode) {
            return this.GetAlternateSizeData(width, height, this.X, this.Y, this.Width, this.Height, mode);
        }

        /// <summary>
        /// Gets a alternate size of the original image. 
        /// </summary>
        /// <param name="width">The width of the alternate size.</param>
        /// <param name="height">The height of the alternate size.</param>
        /// <param name="x">The left-most edge of the sub-image to take from the image.</param>
        /// <param name="y">The top-most edge of the sub-image to take from the image.</param>
        /// <param name="areaWidth">The distance, in pixels, from <paramref name="x"/> to take.</param>
        /// <param name="areaHeight">The distance, in pixels, from <paramref name="y"/> to take.</param>
        /// <param name="mode">The <see cref="ScaleMode"/> to use when generating the new image.</param>
        /// <returns>Raw data of a resized image of <paramref name="width"/>x<paramref name="height"/> that uses <paramref name="mode"/> to create the image using a defining rectangle of (<paramref name="x"/>, <paramref name="y"/>: <paramref name="areaWidth"/>, <paramref name="areaHeight"/>).</returns>
        public virtual byte[] GetAlternateSizeData(int width, int height, int x, int y, int areaWidth, int areaHeight, ScaleMode mode) {

            // The cropping overload is used only when some part of the rectangle is set; otherwise
            // the whole image is resized.
            if(x > 0 || y > 0 || areaWidth > 0 || areaHeight > 0) {
                return FileStore.ArtworkStore.GetAlternateSize(this.FileLocation, width, height, x, y, areaWidth, areaHeight, mode );
            } else {
                return FileStore.ArtworkStore.GetAlternateSize(this.FileLocation, width, height, mode);
            }
            
        }
        #endregion

        #region Overrides

        protected override void OnDeleting() {

            // Generated artwork for this item is removed before the base deleting logic runs.
            FileStore.ArtworkStore.RemoveArtwork(this);

            base.OnDeleting();
        }
        #endregion

    }
}
