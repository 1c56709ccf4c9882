using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;

namespace CALRIBEX.TELRARA.Model.FileStore {
    /// <summary>
    /// The main interface for managing attachments on an entity.
    /// </summary>
    public class AttachmentStore {

        /// <summary>
        /// Attachment files live under this folder relative to the file store root, one subfolder
        /// per record index or owner id.
        /// </summary>
        internal const string ROOT_FOLDER = "attachments";
        /// <summary>
        /// Takes the record index and file name; the query string asks for the file to be served as
        /// a download rather than shown inline.
        /// </summary>
        internal const string URL_FORMAT_STRING = "filestore/attachments/{0}/{1}?requestmode=download";

        #region Add/Remove Attachments

        /// <summary>
        /// Removes an attachment to an <see cref="IEntity"/> instance.
        /// </summary>
        /// <param name="id">The id of the <see cref="IEntity"/> to remove the attachment from.</param>
        /// <param name="mediaGroupName">The name of the media group on which to remove the attachment.</param>
        /// <param name="fileId">The id of the file to remove.</param>
        public void RemoveAttachment(Guid id, string mediaGroupName, Guid fileId) {

            //cannot delete attachments of a brand new entity, need to save it first.
            if(id == Guid.Empty) {
                throw new UnsavedEntityException(Resources.ExceptionMessage.FileStoreUnsavedEntity);
            }

            // The record is loaded before any check, so a file id that does not exist fails here
            // even when the owner id is valid.
            FileInformation info = EntityStore.Load<FileInformation>(fileId);
            mediaGroupName = GetStoredGroupName(mediaGroupName);
            // Deletes only when both owner and media group match, so a file id belonging to
            // another record or group is silently ignored.
            if(info.Owner == id && info.MediaGroupName == mediaGroupName) {

                Diagnostics.Logging.TraceInformation(typeof(AttachmentStore), Resources.TraceMessage.DeletingAttachment, info.FileName, id);
                // The eager delete runs the record's deleting hook, which removes the file from
                // disk before the record goes away.
                EntityHelper.DeleteEager(info);

                try {
                    // Touching the owner marks it as changed after an attachment goes; an owner
                    // that no longer exists is skipped rather than failing the removal.
                    EntityHelper.Touch(EntityStore.Load(id));
                } catch (ObjectNotFoundException) {
                    //do nothing
                }
            }
        }

        /// <summary>
        /// Removes all attachments from an <see cref="IEntity"/> instance.
        /// </summary>
        /// <param name="id">The id of the <see cref="IEntity"/> for which to remove attachments.</param>
        /// <param name="mediaGroupName">The name of the media group on which to remove all attachments.</param>
        public void RemoveAttachments(Guid id, string mediaGroupName) {

            //cannot delete attachments of a brand new entity, need to save it first.
            if(id == Guid.Empty) {
                throw new UnsavedEntityException(Resources.ExceptionMessage.FileStoreUnsavedEntity);
            }

            //collect the stuff to delete
            mediaGroupName = GetStoredGroupName(mediaGroupName);
            var items = EntityStore.Query<FileInformation>().Where(i => i.Owner == id && i.MediaGroupName == mediaGroupName);

            // Tracks whether anything was removed so the owner is touched only when its
            // attachments actually changed; an empty group leaves the owner alone.
            bool deleted = false;
            foreach(FileInformation info in items) {
                EntityHelper.DeleteEager(info);
                deleted = true;
            }

            //touch the owner
            if(deleted) {
                try {
                    EntityHelper.Touch(EntityStore.Load(id));
                } catch (ObjectNotFoundException) {
                    //do nothing
                }
            }

        }

        /// <summary>
        /// Removes all attachments from an <see cref="IEntity"/> instance.
        /// </summary>
        /// <param name="id">The id of the <see cref="IEntity"/> for which to remove attachments.</param>
        internal void RemoveAllAttachments(Guid id) {

            //cannot delete attachments of a brand new entity, need to save it first.
            if(id == Guid.Empty) {
                throw new UnsavedEntityException(Resources.ExceptionMessage.FileStoreUnsavedEntity);
            }

            // Covers every media group of the owner, unlike the group-specific removal, and does
            // not touch the owner afterwards.
            foreach(FileInformation info in EntityStore.Query<FileInformation>().Where(i => i.Owner == id)) {
                EntityHelper.DeleteEager(info);
            }

            // The folder is built from the owner id, while each file's own location uses the
            // record index, so this sweep reaches only files stored under an owner-named folder.
            string folder = string.Format("{0}/{1}", ROOT_FOLDER, id);
            var di = new System.IO.DirectoryInfo(System.IO.Path.Combine(FileStore.FileStoreRoot.FullName, folder));
            if (di.Exists) {
                // Recursive delete removes anything left on disk for the owner, including files
                // with no record.
                di.Delete(true);
            }
        }

        /// <summary>
        /// Determines if any attachments exist for an <see cref="IEntity"/> instance.
        /// </summary>
        /// <param name="id">The id of the <see cref="IEntity"/> to check for attachments.</param>
        /// <param name="mediaGroupName">The name of the media attachment group on which to check existing attachments.</param>
        /// <returns>
        /// <strong>true</strong> if any attachments exist for the <see cref="IEntity"/> instance, <strong>false</strong> otherwise.
        /// </returns>
        public bool HasAttachments(Guid id, string mediaGroupName) {

            // When the attachment type is not part of the loaded model there is nothing to query,
            // so the answer is false instead of a failing query.
            if (!ModelStore.IsTypeLoaded<FileInformation>()) {
                return false;
            }

            mediaGroupName = GetStoredGroupName(mediaGroupName);
            return EntityStore.Query<FileInformation>().Where(i => i.Owner == id && i.MediaGroupName == mediaGroupName).Count() > 0;
        }

        public string GetDownloadAllLink(Guid id) {
            return null;
        }

        public string GetDownloadAllLink(Guid id, string mediaGroupName) {

            // No link is produced for an empty group, so callers must expect null.
            if(!HasAttachments(id, mediaGroupName)) {
                return null;
            }

            return string.Format("package/attachment/{0}", id);
        }
        #endregion

        #region Retrieve Attachments

        /// <summary>
        /// Retrieves a collection of attachments relating to an <see cref="IEntity"/> instance.
        /// </summary>
        /// <param name="id">The id of the entity for which to retrieve the list of attachments.</param>
        /// <returns>
        /// A collection of <see cref="FileInformation"/> instances relating to the <see cref="IEntity"/> instance.
        /// </returns>
        public IEnumerable<FileInformation> Get(Guid id) {

            //cannot retrieve attachments of a brand new entity, need to save it first.
            if(id == Guid.Empty) {
                throw new UnsavedEntityException(Resources.ExceptionMessage.FileStoreUnsavedEntity);
            }

            // The query is returned unevaluated; it runs each time the result is enumerated and
            // yields files oldest first by last save date.
            return (from i in EntityStore.Query<FileInformation>()
                    where i.Owner == id
                    orderby i.LastSavedDate
                    select i);
        }

        /// <summary>
        /// Retrieves a collection of attachments relating to an <see cref="IEntity"/> instance.
        /// </summary>
        /// <param name="id">The id of the entity for which to retrieve the list of attachments.</param>
        /// <param name="mediaGroupName">The name of the media attachment group on which to retrieve the attachments.</param>
        /// <returns>
        /// A collection of <see cref="FileInformation"/> instances relating to the <see cref="IEntity"/> instance.
        /// </returns>
        public IEnumerable<FileInformation> Get(Guid id, string mediaGroupName) {

            //cannot retrieve attachments of a brand new entity, need to save it first.
            if(id == Guid.Empty) {
                throw new UnsavedEntityException(Resources.ExceptionMessage.FileStoreUnsavedEntity);
            }

            mediaGroupName = GetStoredGroupName(mediaGroupName);
            return (from i in EntityStore.Query<FileInformation>()
                    where i.Owner == id && i.MediaGroupName == mediaGroupName
                    orderby i.LastSavedDate
                    select i);
        }

        /// <summary>
        /// Duplicate names get a " (n)" suffix before the extension. For example, a.txt, a.txt and
        /// a.txt become a.txt, a (1).txt and a (2).txt.
        /// </summary>
        private void AddFile(string filename, ZipFile zipFile, byte[] data) {
            string newFileName = filename;
            int i = 1;
            while (zipFile.Entries.Where(entry => entry.FileName == newFileName).Count() > 0) {
                string extension = System.IO.Path.GetExtension(filename);
                // Replace swaps every occurrence of the extension text, not just the final one. A
                // name with no extension would replace an empty string.
                newFileName = filename.Replace(extension, string.Format(" ({0}){1}", i, extension));
                ++i;
            }

            zipFile.AddEntry(newFileName, data);
        }

        /// <summary>
        /// A zip of all attachments of an <see cref="IEntity"/> instance (the download all link).
        /// </summary>
        public byte[] GetFiles(Guid id) {
            var files = Get(id);

            using (MemoryStream ms = new MemoryStream()) {
                var zipFile = new ZipFile();
                foreach (FileInformation fileInfo in files) {
                    byte[] data = FileStore.Read(fileInfo.FileLocation);
                    AddFile(fileInfo.FileName, zipFile, data);
                }

                zipFile.Save(ms);
                return ms.ToArray();
            }
        }
        #endregion

        #region Add/Remove Attachments

        public FileInformation AddAttachment(IEntity entity, string mediaGroupName, string name, byte[] data) {

            // A record must be saved before it can own attachments, because its id is what ties
            // the files to it.
            if(entity.ID == Guid.Empty) {
                throw new UnsavedEntityException(Resources.ExceptionMessage.FileStoreUnsavedEntity);
            }

            // Group names are stored in lower case, so "Photos" and "photos" name the same group;
            // a null or empty name is kept as is.
            mediaGroupName = GetStoredGroupName(mediaGroupName);

            // Only the last path segment of the supplied name is kept, so a name such as
            // "../x.txt" becomes "x.txt" and cannot point outside the record's folder.
            name = GetAttachmentFileName(name);

            //if the media group holds a single item, replace the existing attachment.
            if(MediaStore.GetAttachmentMediaGroupSize(entity.GetStoreType(), mediaGroupName) == 1) {
                // A group with room for a single item reuses its existing record instead of piling
                // up new ones.
                return UpdateAttachmentInternal(entity, mediaGroupName, name, data);
            }

            return AddAttachmentInternal(entity, mediaGroupName, name, data);
        }

        /// <summary>
        /// The group name as it is stored: lower case, or a null or empty name as is.
        /// </summary>
        private static string GetStoredGroupName(string mediaGroupName) {
            return string.IsNullOrEmpty(mediaGroupName) ? mediaGroupName : mediaGroupName.ToLower();
        }

        private static string GetAttachmentFileName(string name) {
            string fileName = System.IO.Path.GetFileName(name);
            // Names that are empty or refer to a directory are refused, since they would not give
            // a usable file path.
            if(string.IsNullOrEmpty(fileName) || fileName == "." || fileName == "..") {
                throw new ArgumentException("The attachment file name is not valid.", "name");
            }
            return fileName;
        }

        private FileInformation AddAttachmentInternal(IEntity entity, string mediaGroupName, string name, byte[] data) {

            mediaGroupName = GetStoredGroupName(mediaGroupName);

            Diagnostics.Logging.TraceInformation(typeof(AttachmentStore), Resources.TraceMessage.AddingAttachment, name, entity.ID);

            FileInformation info = new FileInformation {
                MediaGroupName = mediaGroupName,
                FileName = name,
                Owner = entity.ID
            };

            // The owner is touched first, so the eager save writes it in the unit of work it was
            // loaded in. The record is saved before the file is written because the file location
            // is built from the record index.
            EntityHelper.Touch(entity);
            EntityHelper.SaveEager(info);

            // If the write fails, the saved record stays with no file; a cleanup pass removes such
            // records.
            FileStore.Write(info.FileLocation, data);

            return info;
        }

        private FileInformation UpdateAttachmentInternal(IEntity entity, string mediaGroupName, string name, byte[] data) {

            mediaGroupName = GetStoredGroupName(mediaGroupName);

            // Takes the first match only; with a single-item group there should be at most one.
            FileInformation info = EntityStore.Query<FileInformation>().Where(i => i.Owner == entity.ID && i.MediaGroupName == mediaGroupName).FirstOrDefault();

            if(info == null) {
                return AddAttachmentInternal(entity, mediaGroupName, name, data);
            } else {

                //delete the actual file that exists
                RemoveAttachment(info);

                info.FileName = name;
                // A plain save is used here, while a new record is saved eagerly.
                EntityHelper.Save(info);

                FileStore.Write(info.FileLocation, data);
            }

            EntityHelper.Touch(entity);

            return info;
        }

        public void RemoveAttachment(FileInformation item) {
            // Removes only the file on disk; the record is left in place.
            FileStore.Delete(item.FileLocation);
        }
        #endregion

        #region Cleanup

        /// <summary>
        /// Removes records whose file is no longer on disk. Files on disk with no record are left
        /// untouched.
        /// </summary>
        public void Clean() {

            //check existence of all database files first
            Diagnostics.Logging.TraceInformation(typeof(AttachmentStore), Resources.TraceMessage.CleaningAttachmentStore);

            // Records are deleted while the query is being enumerated, so this relies on the store
            // tolerating deletes during iteration.
            foreach(var item in EntityStore.Query<FileInformation>().Select(i => i)) {
                if (!FileStore.Exists(item.FileLocation)) {
                    EntityHelper.Delete(item);
                }
            }



        }
        #endregion
    }
}
