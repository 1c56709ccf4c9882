using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Resources;
using CALRIBEX.TELRARA.Diagnostics;
using System.Drawing;
using Ionic.Zip;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Each picture is stored under one base folder as four JPEGs with the same Guid name, in the
    /// original, preview, thumbnail and optimized subfolders. The listing methods enumerate only
    /// the optimized folder.
    /// </summary>
    public class ArtworkStore
    {
        private const string URL_DOWNLOAD_STRING = "filestore/?c=image&id={0}&g={1}";
        private const string ROOT_FOLDER = "artworks";

        /// <summary>
        /// This overload uses the flat layout artworks/{original|thumbnail|optimized}/{id}.jpg, not
        /// the group layout used by the other methods. It never touches a preview copy.
        /// </summary>
        public void Delete(Guid id)
        {
            if (id == Guid.Empty)
                throw new UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);

            Logging.TraceInformation(typeof(ArtworkStore), TraceMessage.DeletingArtworkForEntity, id);

            FileInfo original = FileStore.GetFile((ROOT_FOLDER + "/original/") + id.ToString() + ".jpg");
            FileInfo thumbnail = FileStore.GetFile((ROOT_FOLDER + "/thumbnail/") + id.ToString() + ".jpg");
            FileInfo optimised = FileStore.GetFile((ROOT_FOLDER + "/optimized/") + id.ToString() + ".jpg");

            FileStore.Delete(original);
            FileStore.Delete(thumbnail);
            FileStore.Delete(optimised);
        }

        /// <summary>
        /// Each copy is removed only if it exists, and its subfolder is removed once it is empty.
        /// The parent folder goes last, and only when no subfolders are left.
        /// </summary>
        public void Delete(Type type, Guid? id, string groupName, Guid imageID)
        {
            string baseLocation = GetBaseLocation(type, groupName, id);

            FileInfo originalFile = FileStore.GetFile(baseLocation + "original/" + imageID.ToString() + ".jpg");
            if (originalFile.Exists)
            {
                originalFile.Delete();
                if ((originalFile.Directory.GetFiles().Count() == 0))
                    originalFile.Directory.Delete();
            }

            FileInfo thumbnailFile = FileStore.GetFile(baseLocation + "thumbnail/" + imageID.ToString() + ".jpg");
            if (thumbnailFile.Exists)
            {
                thumbnailFile.Delete();
                if ((thumbnailFile.Directory.GetFiles().Count() == 0))
                    thumbnailFile.Directory.Delete();
            }

            FileInfo optimizedFile = FileStore.GetFile(baseLocation + "optimized/" + imageID.ToString() + ".jpg");
            if (optimizedFile.Exists)
            {
                optimizedFile.Delete();
                if ((optimizedFile.Directory.GetFiles().Count() == 0))
                    optimizedFile.Directory.Delete();
            }

            FileInfo previewFile = FileStore.GetFile(baseLocation + "preview/" + imageID.ToString() + ".jpg");
            if (previewFile.Exists)
            {
                previewFile.Delete();
                if ((previewFile.Directory.GetFiles().Count() == 0))
                    previewFile.Directory.Delete();
            }

            // This runs even when the original was not found. It relies on originalFile.Directory
            // resolving to the same base folder in either case.
            if (originalFile.Directory.Parent.GetDirectories().Count() == 0)
                originalFile.Directory.Parent.Delete();
        }

        public void AddArtwork(Type type, Guid? id, byte[] file)
        {
            string defaultGroup = ModelStore.GetDefaultMediaGroup(type);
            AddArtwork(type, id, defaultGroup, file);
        }

        /// <summary>
        /// A group size of 1 means a single picture per record. In that case the whole base folder
        /// is wiped first, so a new upload replaces the previous picture and its copies.
        /// </summary>
        public void AddArtwork(Type type, Guid? id, string groupName, byte[] file)
        {
            int groupSize = ModelStore.GetMediaGroupSize(type, groupName);
            Size destinationSize = ModelStore.GetMediaGroupDestinationSize(type, groupName);
            string baseLocation = GetBaseLocation(type, groupName, id);

            if (groupSize == 1)
            {
                if (id == Guid.Empty)
                    throw new UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);

                // Every upload gets a fresh Guid as its file name. The caller later needs this
                // imageID to crop or delete the picture.
                Guid newId = Guid.NewGuid();
                //This will delete everything as it is currently setup for single
                FileStore.Delete(baseLocation);

                Logging.TraceInformation(typeof(ArtworkStore), TraceMessage.SettingArtworkForEntity, id);

                FileInfo originalLocation = FileStore.GetFile((baseLocation + "original/") + newId.ToString() + ".jpg");
                FileInfo thumbails = FileStore.GetFile((baseLocation + "thumbnail/") + newId.ToString() + ".jpg");
                FileInfo optimized = FileStore.GetFile((baseLocation + "optimized/") + newId.ToString() + ".jpg");
                FileInfo preview = FileStore.GetFile((baseLocation + "preview/") + newId.ToString() + ".jpg");

                // The untouched original is written first, because UpdateArtwork re-crops from
                // this copy and never from the resized ones.
                FileStore.Write(originalLocation, file);

                Logging.TraceDebug(typeof(ArtworkStore), TraceMessage.CreatingOptimedImage, id);
                if (destinationSize.Width > 0 && destinationSize.Height > 0)
                {
                    // The preview is 250 wide and keeps the destination aspect. For example, an
                    // 800x600 destination gives an aspect of 1.333, so the height is 250 / 1.333 =
                    // 187 after truncation.
                    decimal aspect = decimal.Divide(destinationSize.Width, destinationSize.Height);
                    int height = ((int)(new decimal(250) / aspect));
                    //This is width 250 as that is what we use in admin for preview size (hard coded)
                    CreateImage(preview, file, 250, height);
                }
                else
                {
                    // Without a complete destination size, the preview falls back to a fixed
                    // 250x165.
                    CreateImage(preview, file, 250, 165);
                }

                Logging.TraceDebug(typeof(ArtworkStore), TraceMessage.CreatingThumbnailImage, id);
                CreateImage(thumbails, file, 100, 100);
                //Destination size is empty when we don't need to resize image
                if (destinationSize != Size.Empty)
                {
                    Logging.TraceDebug(typeof(ArtworkStore), "Creating targetimage", id);
                    CreateImage(optimized, file, destinationSize.Width, destinationSize.Height);
                }
                else
                    FileStore.Write(optimized, file);
            }
            else
            {
                if (id == Guid.Empty)
                    throw new UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);

                Guid newId = Guid.NewGuid();

                FileInfo originalLocation = FileStore.GetFile((baseLocation + "original/") + newId.ToString() + ".jpg");
                FileInfo thumbails = FileStore.GetFile((baseLocation + "thumbnail/") + newId.ToString() + ".jpg");
                FileInfo optimized = FileStore.GetFile((baseLocation + "optimized/") + newId.ToString() + ".jpg");
                FileInfo preview = FileStore.GetFile((baseLocation + "preview/") + newId.ToString() + ".jpg");

                FileStore.Write(originalLocation, file);
                // In multi-picture groups the preview is always 250x165, whatever the destination
                // aspect is.
                CreateImage(preview, file, 250, 165);
                CreateImage(thumbails, file, 100, 100);

                //Destination size is empty when we don't need to resize image
                if (destinationSize != Size.Empty)
                {
                    Logging.TraceDebug(typeof(ArtworkStore), "Creating targetimage", id);
                    CreateImage(optimized, file, destinationSize.Width, destinationSize.Height);
                }
                else
                    FileStore.Write(optimized, file);
            }
        }

        public ArtworkInfo GetDefaultArtworkUrlInfo(Type type, Guid id)
        {
            return GetDefaultArtworkUrlInfo(type, id, FileStore.RootUrl);
        }

        public ArtworkInfo GetDefaultArtworkUrlInfo(Type type, Guid id, string baseUrl)
        {
            if (id == Guid.Empty) throw new UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);

            IEntity entity = EntityStore.Load(id);
            if (entity != null)
            {
                string groupName = ModelStore.GetDefaultMediaGroup(type);

                // The folder is keyed by the record id under the type's default media group.
                string selectMediaLocation = (ROOT_FOLDER + "/") + groupName + "/" + id.ToString() + "/";
                string rootFolderLocation = FileStore.GetFileLocation(selectMediaLocation);
                if (!Directory.Exists(rootFolderLocation))
                    return new ArtworkInfo();

                // Only the first optimized JPEG is used as the default picture.
                if (!Directory.Exists(rootFolderLocation + "optimized/"))
                    return new ArtworkInfo();
                string readFile = Directory.GetFiles(rootFolderLocation + "optimized/", "*.jpg").FirstOrDefault();
                if (readFile == null)
                    return new ArtworkInfo();
                FileInfo file = new FileInfo(readFile);

                string filename = entity.ToString();
                if (string.IsNullOrEmpty(filename))
                    filename = "image.jpg";
                else
                    filename = string.Format("{0}.jpg", filename);
                
                Guid guid = new Guid(file.Name.Replace(".jpg", ""));
                return new ArtworkInfo(guid, selectMediaLocation, baseUrl, file.Name, file.LastWriteTimeUtc);
            }

            return new ArtworkInfo();
        }

        public string GetDownloadUrl(Guid id, string groupname)
        {
            return GetDownloadUrl(id, groupname, FileStore.RootUrl);
        }

        public string GetDownloadUrl(Guid id, string groupname, string baseUrl)
        {
            return baseUrl + string.Format(URL_DOWNLOAD_STRING, id, groupname);
        }

        /// <summary>
        /// The zip holds the optimized copies of one record and group, each stored at the zip root.
        /// It returns null when the record's folder does not exist.
        /// </summary>
        public byte[] GetFiles(Type type, Guid id, string groupName)
        {
            List<string> fileNames = new List<string>();
            using (MemoryStream ms = new MemoryStream())
            {
                var zipFile = new ZipFile();

                string selectMediaLocation = (ROOT_FOLDER + "/") + groupName + "/" + id.ToString() + "/";
                CheckLocation(selectMediaLocation);
                string rootFolderLocation = FileStore.GetFileLocation(selectMediaLocation);
                if (!Directory.Exists(rootFolderLocation))
                    return null;

                string[] files = Directory.GetFiles(rootFolderLocation + "optimized/", "*.jpg");
                foreach (var file in files)
                {
                    zipFile.AddFile(file, "");
                    fileNames.Add(file);
                }

                zipFile.Save(ms);
                return ms.ToArray();
            }
        }

        public IEnumerable<ArtworkInfo> GetArtworkUrlInfo(Type type, Guid? id, string groupName)
        {
            return GetArtworkUrlInfo(type, id, groupName, FileStore.RootUrl);
        }

        /// <summary>
        /// If an id is given, the folder is keyed by the id. Otherwise the folder is keyed by
        /// type.FullName, which matches GetBaseLocation.
        /// </summary>
        public IEnumerable<ArtworkInfo> GetArtworkUrlInfo(Type type, Guid? id, string groupName, string baseUrl)
        {
            if (id == Guid.Empty) throw new UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);

            List<ArtworkInfo> artImages = new List<ArtworkInfo>();

            IEntity entity = null;
            if (id != null)
                entity = EntityStore.Load(id);

            //This is for when this is an entity with artwork or an arbitraty type.
            string selectMediaLocation;
            if (id != null)
                selectMediaLocation = (ROOT_FOLDER + "/") + groupName + "/" + id.ToString() + "/";
            else
                selectMediaLocation = (ROOT_FOLDER + "/") + groupName + "/" + type.FullName + "/";

            CheckLocation(selectMediaLocation);
            string rootFolderLocation = FileStore.GetFileLocation(selectMediaLocation);
            if (!Directory.Exists(rootFolderLocation))
                return artImages;

            string[] files = Directory.GetFiles(rootFolderLocation + "optimized/", "*.jpg");
            foreach (string file in files)
            {
                FileInfo filepath = new FileInfo(file);

                string filename;
                if (entity != null)
                    filename = entity.ToString();
                else
                    filename = type.FullName;

                if (string.IsNullOrEmpty(filename))
                    filename = "image.jpg";
                else
                    filename = string.Format("{0}.jpg", filename);

                // The Guid is taken from the file name up to its last dot, so every file in the
                // optimized folder must be named {guid}.jpg or this throws.
                Guid guid = new Guid(filepath.Name.Substring(0, filepath.Name.LastIndexOf('.')));
                ArtworkInfo info = new ArtworkInfo(guid, selectMediaLocation, baseUrl, filepath.Name, filepath.LastWriteTimeUtc);
                artImages.Add(info);

            }

            return artImages;
        }

        private void CreateImage(FileInfo file, byte[] data, int width, int height)
        {
            byte[] image = ImageResizer.ScaleByCrop(data, width, height);
            FileStore.Write(file, image);
        }

        private void CreateImage(FileInfo file, byte[] data, int width, int height, int x, int y)
        {
            byte[] image = ImageResizer.ScaleByCrop(data, width, height, x, y);
            FileStore.Write(file, image);
        }

        /// <summary>
        /// With an id the folder is artworks/{group}/{id}/, and without one it is
        /// artworks/{group}/{type.FullName}/. The returned path always ends in "/" so the callers
        /// can append "original/" and the other subfolder names.
        /// </summary>
        private string GetBaseLocation(Type type, string groupName, Guid? id)
        {
            //This allows us to upload files based on fulltype name rather than an id as we do in an entity
            string baseLocation;
            if (id != null)
                baseLocation = (ROOT_FOLDER + "/") + groupName + "/" + id.ToString() + "/";
            else
                baseLocation = (ROOT_FOLDER + "/") + groupName + "/" + type.FullName + "/";

            CheckLocation(baseLocation);
            return baseLocation;
        }

        private static void CheckLocation(string location)
        {
            string storeRoot = FileStore.FileStoreRoot.FullName;
            // Both sides are made absolute before comparing, so ".." segments in a group name or
            // type name cannot hide a path that leaves the artwork folder. The trailing separator
            // stops a sibling such as "artworks2" from passing the prefix test.
            string root = System.IO.Path.GetFullPath(System.IO.Path.Combine(storeRoot, ROOT_FOLDER)).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            string full = System.IO.Path.GetFullPath(System.IO.Path.Combine(storeRoot, location));
            // The comparison ignores case because paths on Windows are case-insensitive. Any
            // location outside the root is rejected before anything is read, written or deleted.
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("The media group does not resolve to a folder inside the artwork store.", "groupName");
        }

        /// <summary>
        /// width and height at x and y describe the crop rectangle on the stored original. All
        /// three resized copies are rebuilt from that crop, while the original stays unchanged.
        /// </summary>
        public void UpdateArtwork(Type type, Guid? id, string groupName, Guid imageID, int width, int height, int x, int y)
        {
            Size destinationSize = ModelStore.GetMediaGroupDestinationSize(type, groupName);
            decimal destinationAspect =  0;
            // Size.Empty means no fixed output size. In that case the aspect stays 0 and is never
            // divided by.
            if (destinationSize != Size.Empty)
                destinationAspect = decimal.Divide(destinationSize.Width, destinationSize.Height);

            //Check if we are in a new record or editing existing
            if (id == Guid.Empty)
                throw new UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);

            string baseLocation = GetBaseLocation(type, groupName, id);
            byte[] original = FileStore.Read(baseLocation + "original/" + imageID.ToString() + ".jpg");
            FileInfo optimized = FileStore.GetFile(baseLocation + "optimized/" + imageID.ToString() + ".jpg");
            FileInfo preview = FileStore.GetFile(baseLocation + "preview/" + imageID.ToString() + ".jpg");
            FileInfo thumbails = FileStore.GetFile(baseLocation + "thumbnail/" + imageID.ToString() + ".jpg");

            //width/height at x/y is the crop size we have chosen
            byte[] newImage = ImageResizer.Crop(original, width, height, x, y);

            //If destination is empty we don't need to resize image
            byte[] targetImage;
            if (destinationSize != Size.Empty)
                targetImage = ImageResizer.ScaleByFixedSize(newImage, destinationSize.Width, destinationSize.Height);
            else
                targetImage = newImage;

            //If destination is empty then base height on original image size
            int height250;
            if (destinationSize == Size.Empty)
            {
                // The preview height follows the crop's own proportions. For example, a 1000x400
                // crop gives 250 / 1000 = 0.25, so the height is 400 * 0.25 = 100.
                decimal ratio = 250m / width;
                height250 = (int)(height * ratio);
            }
            else
            {
                height250 = ((int)(new decimal(250) / destinationAspect));
            }

            byte[] preview250 = ImageResizer.ScaleByFixedSize(newImage, 250, height250);
            byte[] thumbail = ImageResizer.ScaleByCrop(newImage, 100, 100);

            // The files are written only after every image has been built, so a resize failure
            // leaves the old copies in place.
            FileStore.Write(optimized, targetImage);
            FileStore.Write(preview, preview250);
            FileStore.Write(thumbails, thumbail);
        }
    }
}
