using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Resources;
using CALRIBEX.TELRARA.Diagnostics;
using Ionic.Zip;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Attachment records are FileInformation entities linked to their owner through ReferencedID.
    /// Each file lives at attachments/{ownerId}/{fileId}.
    /// </summary>
    public class AttachmentStore
    {
        private const string ROOT_FOLDER = "attachments";
        private const string URL_DOWNLOAD_STRING = "filestore/?c=attachment&id={0}";

        /// <summary>
        /// This removes only the database record. The file on disk is left in place.
        /// </summary>
        public void Delete(Guid id, Guid fileId)
        {
            if (id == Guid.Empty)
                throw new UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);

            FileInformation file = EntityStore.Query<FileInformation>().
                                    Where(i => i.ReferencedID == id && i.ID == fileId).
                                    FirstOrDefault();

            if (file != null)
            {
                Logging.TraceInformation(typeof(AttachmentStore), TraceMessage.DeletingAttachment, file.Name, id);

                EntityHelper.Delete(file);
            }
        }

        /// <summary>
        /// This removes all of the owner's records and then the owner's whole folder, recursively.
        /// </summary>
        public void Delete(Guid id)
        {
            if (id == Guid.Empty)
                throw new UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);

            var files = EntityStore.Query<FileInformation>().Where(i => i.ReferencedID == id);
            foreach (var file in files)
            {
                EntityHelper.Delete(file);
            }

            string location = string.Format((ROOT_FOLDER + "/{0}"), id);
            string combined = System.IO.Path.Combine(FileStore.FileStoreRoot.FullName, location);
            DirectoryInfo directory = new DirectoryInfo(combined);
            if (directory.Exists)
            {
                directory.Delete(true);
            }
        }

        public bool HasAttachments(Guid id)
        {
            // This returns false instead of querying when the FileInformation type is not loaded
            // in the model.
            if (!ModelStore.IsTypeLoaded<FileInformation>())
                return false;
            return EntityStore.Query<FileInformation>().Where(i => i.ReferencedID == id).Count() > 0;
        }

        public string GetDownloadAllLink(Guid id)
        {
            if (!this.HasAttachments(id))
                return null;
            return string.Format(URL_DOWNLOAD_STRING, id);
        }

        public AttachmentData GetFile(Guid id)
        {
            FileInformation file = EntityStore.Query<FileInformation>().Where(i => i.ID == id).FirstOrDefault();
            AttachmentData data = new AttachmentData();
            if (file == null)
                return data;

            data.Data = FileStore.Read(file.Location);
            data.Name = file.Name;
            return data;
        }

        public List<AttachmentInfo> Get(Guid id)
        {
            if (id == Guid.Empty)
                throw new UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);

            List<AttachmentInfo> attachments = new List<AttachmentInfo>();
            // The attachments are ordered by last save, oldest first.
            var files = EntityStore.Query<FileInformation>().Where(i => i.ReferencedID == id).OrderBy(i => i.LastSavedDate);
            foreach (var file in files)
            {
                AttachmentInfo info = new AttachmentInfo();
                info.ID = file.ID;
                info.Name = file.Name;
                info.Url = FileStore.GetUrl(file.Location, file.Name, true, DateTime.Now);
                info.Location = string.Format(@"{0}\filestore\{1}", Application.Configuration.Environment.WorkingDirectory.FullName, file.Location);
                info.RelativeLocation = file.Location;
                attachments.Add(info);
            }

            return attachments;

        }

        public bool Exists(Guid id, string name)
        {
            if (id == Guid.Empty)
                throw new UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);

            return EntityStore.Query<FileInformation>().
                Where(i => i.ReferencedID == id &&
                            i.Name == name).Count() > 0;
        }

        public void Add(Guid id, string name, byte[] data)
        {
            if (id == Guid.Empty)
                throw new UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);

            Add(id, name, data, false);
        }

        public FileDropInfo Add(Guid id, string name, byte[] data, bool overwrite)
        {
            if (id == Guid.Empty)
                throw new UnsavedEntityException(ExceptionMessage.FileStoreUnsavedEntity);

            // With overwrite, the first record that matches by name is rewritten in place and
            // keeps its id and location.
            if (overwrite && Exists(id, name))
                return OverWriteInternal(id, name, data);

            return AddInternal(id, name, data);
        }

        private FileDropInfo AddInternal(Guid id, string name, byte[] data)
        {
            Logging.TraceInformation(typeof(AttachmentStore), TraceMessage.AddingAttachment, name, id);

            FileInformation file = new FileInformation();
            file.Size = data.Length;
            file.Name = name;
            // The first save gives the record its ID, which the location path needs. That is why
            // the record is saved a second time below.
            EntityHelper.Save(file);

            //To create we need the id to create path and file name; so we save first, update path and save again
            file.Location = string.Format((ROOT_FOLDER + "/{0}/{1}"), id, file.ID);
            file.ReferencedID = id;
            EntityHelper.Save(file);

            // The file is written after the record is saved. If the write fails, a record is left
            // pointing at a missing file, which Clean later removes.
            FileStore.Write(file.Location, data);
            return new FileDropInfo(file.Location);
        }

        private FileDropInfo OverWriteInternal(Guid id, string name, byte[] data)
        {
            var file = EntityStore.Query<FileInformation>().
                            Where(i => i.ReferencedID == id &&
                                        i.Name == name).FirstOrDefault();

            FileStore.Write(file.Location, data);
            file.Size = data.Length;
            EntityHelper.Save(file);

            return new FileDropInfo(file.Location);
        }

        /// <summary>
        /// Records whose file is missing are deleted, but files on disk that have no record are
        /// left alone.
        /// </summary>
        public void Clean()
        {
            //Used for cleaning up records whose files no longer exist.
            Logging.TraceInformation(typeof(AttachmentStore), TraceMessage.CleaningAttachmentStore);

            var fileLocations = EntityStore.Query<FileInformation>().
                                        Select(i => i);

            foreach (var location in fileLocations)
            {
                bool fileExists = FileStore.Exists(location.Location);
                if (!fileExists)
                    EntityHelper.Delete(location);
            }
        }
    }
}
