using System;
using System.Linq;

using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.FileStore {
    /// <summary>
    /// An object that represents data relating to a media attachment.
    /// </summary>
    [Attribute.PersistedEntity(PersistMode = Attribute.PersistMode.RootClass)]
    [Attribute.AvailablePermission(AuthorizationLevel.None)]
    public class FileInformation : StorableObject {

        /// <summary>
        /// The name of the file.
        /// </summary>
        [Attribute.PersistedState]
        public virtual string FileName { get; set; }

        /// <summary>
        /// The media group to which the attached file belongs.
        /// </summary>
        [Attribute.PersistedState]
        public virtual string MediaGroupName { get; set; }

        /// <summary>
        /// The owner of the attachment (i.e. the id of the entity that owns the attachment).
        /// </summary>
        [Attribute.PersistedState]
        public virtual Guid Owner { get; set; }

        /// <summary>
        /// Gets the file location of the file located on disk.
        /// </summary>
        public virtual string FileLocation {
            // The location is relative to the file store root, e.g. "attachments/42/report.pdf"
            // for index 42.
            get { return string.Format("{0}{1}", this.BaseLocation, this.FileName); }
        }

        /// <summary>
        /// Gets the mime type of the file.
        /// </summary>
        public virtual string MimeType {
            // The type comes from the file name's extension, not from the stored bytes.
            get { return MimeTypeRetriever.GetMimeTypeFromFileName(this.FileName); }
        }

        /// <summary>
        /// Gets the url of the file.
        /// </summary>
        public virtual string Url { get { return Application.GetUrl(UriPath, FileStore.GetLastModifiedDate(this.FileLocation)); } }

        /// <summary>
        /// Gets the file size, in bytes, of the file located on disk.
        /// </summary>
        public virtual long FileSize {
            // Reads the size from disk on every call, so it reflects the file rather than any
            // stored value.
            get { return FileStore.GetFileSize(this.FileLocation); }
        }

        protected virtual string UriPath {
            get {
                // The URL uses the record index, not the owner id, so each attachment has its own
                // path segment.
                return string.Format(AttachmentStore.URL_FORMAT_STRING, this.Index, FileName);
            }
        }

        /// <summary>
        /// Gets the relative location of the directory containing the files.
        /// </summary>
        public virtual string BaseLocation {
            get { return string.Format("{0}/{1}/", AttachmentStore.ROOT_FOLDER, this.Index); }
        }

        public virtual byte[] GetData() {
            // Builds the same path as the file location.
            return FileStore.Read(string.Format("{0}{1}", BaseLocation, FileName));
        }

        protected override void OnDeleting() {
            base.OnDeleting();

            // The file is removed after the base handling, so deleting the record always takes its
            // file from disk as well.
            FileStore.AttachmentStore.RemoveAttachment(this);
        }
    }
}
