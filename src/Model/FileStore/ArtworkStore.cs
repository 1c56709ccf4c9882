using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using CALRIBEX.TELRARA;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Resources;

namespace CALRIBEX.TELRARA.Model.FileStore
{
    /// <summary>
    /// Keeps image files on disk under media/{Index}/, with one MediaInformation record per image,
    /// owned by an entity ID. Resized copies are cached in a crops subfolder.
    /// </summary>
    public class ArtworkStore
    {
        internal const string ROOT_FOLDER = "media";
        internal const string URL_FORMAT_STRING = "mediastore/media/{0}";

        /// <summary>
        /// A configured BaseUrl wins. Otherwise the application URL is used, but only inside an
        /// HTTP request; outside one this returns null.
        /// </summary>
        public static string RootUrl
        {
            get
            {
                if (Application.Configuration != null
                    && Application.Configuration.FileStore != null
                    && !string.IsNullOrEmpty(Application.Configuration.FileStore.BaseUrl))
                {
                    return Application.Configuration.FileStore.BaseUrl;
                }

                if (HttpContext.Current == null)
                {
                    return null;
                }

                return Application.GetUrl("");
            }
        }



        #region Base methods

        /// <summary>
        /// Guid.Empty is rejected because an unsaved entity cannot own media.
        /// </summary>
        public void RemoveAllArtworks(Guid id)
        {
            if (id == Guid.Empty)
            {
                throw new Model.UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);
            }
            IQueryable<MediaInformation> files = EntityStore.Query<Model.FileStore.MediaInformation>().Where(i => i.Owner == id);
            foreach (var i in files)
            {
                EntityHelper.DeleteEager(i);
            }
        }

        /// <summary>
        /// Changes the crop rectangle only when the image belongs to this owner and the group
        /// matches, ignoring case. Otherwise the record is returned unchanged and unsaved.
        /// </summary>
        public MediaInformation UpdateArtwork(Guid id, string groupName, Guid imageID, int x, int y, int width, int height)
        {
            MediaInformation result = EntityStore.Load<MediaInformation>(imageID);
            if (result.Owner == id && String.Equals(groupName, result.MediaGroupName, StringComparison.InvariantCultureIgnoreCase))
            {
                result.Width = width;
                result.Height = height;
                result.X = x;
                result.Y = y;
                EntityHelper.Save(result);
            }
            return result;
        }

        /// <summary>
        /// groupName is not consulted here; only ownership is checked. The owner is touched so it
        /// reflects the change. A missing owner is ignored.
        /// </summary>
        public void RemoveArtwork(Guid id, string groupName, Guid imageID)
        {
            MediaInformation item = EntityStore.Load<MediaInformation>(imageID);
            if (item.Owner == id)
            {
                EntityHelper.DeleteEager(item);
                try
                {
                    EntityHelper.Touch(EntityStore.Load(id));
                }
                catch (ObjectNotFoundException)
                {
                }
            }
        }

        public void RemoveArtwork(Guid id, string groupName)
        {
            if (id == Guid.Empty)
            {
                throw new Model.UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);
            }
            // Group names are lower-cased here, matching how AddArtworkInternal stores them.
            // The owner is touched only if something was deleted.
            string storedGroupName = groupName.ToLower();
            IQueryable<MediaInformation> files = EntityStore.Query<MediaInformation>().Where(i => i.Owner == id && i.MediaGroupName == storedGroupName);
            bool changed = false;
            foreach (MediaInformation i in files)
            {
                EntityHelper.DeleteEager(i);
                changed = true;
            }
            if (changed)
            {
                try
                {
                    EntityHelper.Touch(EntityStore.Load(id));
                }
                catch (ObjectNotFoundException)
                { }
            }
        }

        public bool IsSupported(Type type)
        {
            return MediaStore.GetMediaGroups(type).Count() > 0;
        }

        /// <summary>
        /// Matches on Index, and touches each owner that still exists.
        /// </summary>
        public void RemoveArtwork(int imageID)
        {
            IQueryable<MediaInformation> toRemove = EntityStore.Query<MediaInformation>().Where(i => i.Index == imageID);
            foreach (var item in toRemove)
            {
                EntityHelper.DeleteEager(item);
                try
                {
                    EntityHelper.Touch(EntityStore.Load(item.Owner));
                }
                catch (ObjectNotFoundException)
                { }
            }
        }

        /// <summary>
        /// Deletes files only, not the record. Crops are matched by file-name prefix, e.g.
        /// "photo.jpg" removes "crops/photo*".
        /// </summary>
        public void RemoveArtwork(MediaInformation item)
        {
            string baseName = System.IO.Path.GetFileNameWithoutExtension(item.FileName);

            FileStore.DeleteFilesFromDirectory(item.BaseLocation + "crops/", baseName + "*");

            FileStore.Delete(item.FileLocation);
        }

        public MediaInformation AddArtwork(IEntity entity, string fileName, byte[] file)
        {
            string mediaGroup = MediaStore.GetDefaultMediaGroup(EntityStore.GetStoreType(entity));
            return this.AddArtwork(entity, mediaGroup, fileName, file);
        }

        #endregion

        public void Clean()
        {
        }
        /// <summary>
        /// Throws when the image is smaller than the group's destination size in either dimension.
        /// When a ratio is forced, an orientation mismatch is rejected; square images pass any
        /// check. A null file skips validation.
        /// </summary>
        private void ValidateRes(IEntity entity, string groupName, byte[] file)
        {
            if (file != null)
            {
                Type type = entity.GetType();
                Size size = MediaStore.GetMediaGroupDestinationSize(type, groupName);
                using (MemoryStream ms = new MemoryStream(file))
                {
                    Image org = Image.FromStream(ms);
                    if (org.Width < size.Width || org.Height < size.Height)
                    {
                        throw new ModelException(String.Format(ExceptionMessage.ImageTooSmall, size.Width, size.Height, org.Width, org.Height));
                    }
                    if (MediaStore.ForceRatioOnAdd(type, groupName))
                    {
                        double org_ratio = (double)org.Width / org.Height; // 1 = square, >1 = landscape, <1 = portrait
                        double dest_ratio = (double)size.Width / size.Height; // 1 = square, >1 = landscape, <1 = portrait
                        if (org_ratio < 1 && dest_ratio > 1)
                        {
                            throw new ModelException(ExceptionMessage.ImageHasToBeLandscape);
                        }
                        else if (org_ratio > 1 && dest_ratio < 1)
                        {
                            throw new ModelException(ExceptionMessage.ImageHasToBePortrait);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-image groups reuse the existing record. Old files must be removed before FileName
        /// changes, because RemoveArtwork locates them by the old name.
        /// </summary>
        private MediaInformation UpdateArtworkInternal(IEntity entity, string groupName, string fileName, byte[] file)
        {
            ValidateRes(entity, groupName, file);
            string storedGroupName = groupName.ToLower();
            MediaInformation item = EntityStore.Query<MediaInformation>().Where(i => i.Owner == entity.ID && i.MediaGroupName == storedGroupName).FirstOrDefault();
            if (item == null)
            {
                return AddArtworkInternal(entity, groupName, fileName, file);
            }
            else
            {
                this.RemoveArtwork(item);
                item.FileName = System.IO.Path.GetFileName(fileName);
                EntityHelper.Save(item);
                FileStore.Write(this.GetBaseLocation(item.Index) + item.FileName, file);
            }
            EntityHelper.Touch(entity);
            return item;
        }

        /// <summary>
        /// The owner is touched first, so the eager save writes it in the unit of work it was loaded
        /// in. SaveEager runs before the write so Index is assigned before the folder path is built
        /// from it.
        /// </summary>
        private MediaInformation AddArtworkInternal(IEntity entity, string groupName, string fileName, byte[] file)
        {
            ValidateRes(entity, groupName, file);
            MediaInformation item = new MediaInformation();
            item.Owner = entity.ID;
            item.FileName = System.IO.Path.GetFileName(fileName);
            item.MediaGroupName = groupName.ToLower();
            EntityHelper.Touch(entity);
            EntityHelper.SaveEager(item);
            FileStore.Write(this.GetBaseLocation(item.Index) + item.FileName, file);
            return item;
        }

        /// <summary>
        /// Groups sized 1 replace their image. Other groups add a new one.
        /// </summary>
        public MediaInformation AddArtwork(IEntity entity, string groupName, string fileName, byte[] file)
        {
            if (MediaStore.GetArtworkMediaGroupSize(EntityStore.GetStoreType(entity), groupName) == 1)
            {
                return this.UpdateArtworkInternal(entity, groupName, fileName, file);
            }
            return this.AddArtworkInternal(entity, groupName, fileName, file);
        }

        public MediaInformation GetMediaByID(int id)
        {
            return EntityStore.Query<MediaInformation>().Where(i => i.Index == id).FirstOrDefault();
        }

        #region Getters

        /// <summary>
        /// Get current artwork object, if it does not exists return a dummyobject.
        /// </summary>
        public MediaInformation GetDefaultArtworkUrlInfo(Type type, Guid id)
        {
            if (id == Guid.Empty)
            {
                throw new Model.UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);
            }
            string defaultGroup = MediaStore.GetDefaultMediaGroup(type);
            // The highest Index, meaning the most recently added record, wins. When there is none,
            // the shared Empty record is returned.
            MediaInformation result = EntityStore.CachedQuery<MediaInformation>().Where(i => i.Owner == id && i.MediaGroupName == defaultGroup).OrderByDescending(i => i.Index).FirstOrDefault();
            if (result != null)
            {
                return result;
            }
            return MediaInformation.Empty;
        }

        public byte[] GetAlternateSize(string location, int width, int height, int x, int y, int areaWidth, int areaHeight, ScaleMode mode)
        {
            FileInfo org = FileStore.GetFile(location);
            // The cache name encodes every parameter, e.g. photo_200x100_10x20x300x150_crop.jpg.
            // Once written, it is served from disk without regenerating.
            string cachedLocation = System.IO.Path.Combine(org.Directory.FullName, "crops", String.Format("{0}_{1}x{2}_{3}x{4}x{5}x{6}_{7}{8}", System.IO.Path.GetFileNameWithoutExtension(org.Name), width, height, x, y, areaWidth, areaHeight, mode.ToString().ToLower(), org.Extension));
            FileInfo cache = new FileInfo(cachedLocation);
            byte[] result;
            if (!cache.Exists)
            {
                using (var fs = org.OpenRead())
                {
                    result = new byte[fs.Length];
                    fs.Read(result, 0, result.Length);
                    result = ImageResizer.Resize(result, width, height, x, y, areaWidth, areaHeight, mode);

                    // Opslaan
                    if (!cache.Directory.Exists)
                    {
                        cache.Directory.Create();
                    }
                    File.WriteAllBytes(cachedLocation, result);
                }
            }
            else
            {
                result = File.ReadAllBytes(cachedLocation);
            }
            return result;
        }

        public byte[] GetAlternateSize(string location, int width, int height, ScaleMode mode)
        {
            FileInfo org = FileStore.GetFile(location);
            // The cache name encodes size and mode, e.g. photo_200x100_fit.jpg.
            string cachedLocation = System.IO.Path.Combine(org.Directory.FullName, "crops", String.Format("{0}_{1}x{2}_{3}{4}", System.IO.Path.GetFileNameWithoutExtension(org.Name), width, height, mode.ToString().ToLower(), org.Extension));
            FileInfo cache = new FileInfo(cachedLocation);
            byte[] result;
            if (!cache.Exists)
            {
                using (var fs = org.OpenRead())
                {
                    result = new byte[fs.Length];
                    fs.Read(result, 0, result.Length);
                    result = ImageResizer.Resize(result, width, height, mode);

                    // Opslaan
                    if (!cache.Directory.Exists)
                    {
                        cache.Directory.Create();
                    }
                    File.WriteAllBytes(cachedLocation, result);

                }
            }
            else
            {
                result = File.ReadAllBytes(cachedLocation);
            }
            return result;
        }

        public IEnumerable<MediaInformation> GetAllArtworkUrlInfo(Guid id)
        {
            if (id == Guid.Empty)
            {
                throw new Model.UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);
            }
            // Materialised first, then filtered in memory for records with an image.
            return EntityStore.CachedQuery<MediaInformation>().Where(i => i.Owner == id).ToList().Where(i => i != null && i.HasImage);
        }

        public IEnumerable<MediaInformation> GetArtworkUrlInfo(Type type, Guid id, string groupName)
        {
            if (id == Guid.Empty)
            {
                throw new Model.UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);
            }
            // Unlike GetAllArtworkUrlInfo, this does not filter on HasImage.
            string storedGroupName = groupName.ToLower();
            return EntityStore.CachedQuery<MediaInformation>().Where(i => i.Owner == id && i.MediaGroupName == storedGroupName);
        }

        #endregion
        /// <summary>
        /// Relative folder path per media Index, ending in '/' so a file name can be appended.
        /// </summary>
        private string GetBaseLocation(long id)
        {
            return String.Format("media/{0}/", id);
        }
    }
}
