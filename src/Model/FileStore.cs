using System;
using System.Linq;
using System.Web;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Resources;
using System.IO;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Static facade over a directory named "filestore" under the configured working directory; all
    /// relative paths given to its members are resolved against that root.
    /// </summary>
    public static class FileStore
    {
        /// <summary>
        /// The view link carries the name and tick parameters in the query string after the path
        /// segment.
        /// </summary>
        private const string URL_FORMAT_STRING   = "filestore/file/{0}?n={1}&t={2}";
        private const string URL_DOWNLOAD_FORMAT_STRING = "filestore/file/{0}?m=d&n={1}&t={2}";

        static ArtworkStore   _artworkStore   = new ArtworkStore();
        static AttachmentStore _attachmentStore = new AttachmentStore();

        /// <summary>
        /// Resolved lazily on first use and then cached, so a working directory changed after the
        /// first access is not picked up.
        /// </summary>
        private static DirectoryInfo _fileStoreRoot = null;
        internal static DirectoryInfo FileStoreRoot
        {
            get
            {
                if(_fileStoreRoot == null)
                {
                    string rootPath = System.IO.Path.Combine(Application.Configuration.Environment.WorkingDirectory.FullName, "filestore");
                    _fileStoreRoot  = new DirectoryInfo(rootPath);
                }
                return _fileStoreRoot;
            }
        }
        public static ArtworkStore ArtworkStore
        {
            get { return _artworkStore; }
        }
        public static void Clean()
        {
            AttachmentStore.Clean();
            CleanDropFolder();
        }
        /// <summary>
        /// Removes only files directly inside "dropbox" whose last write is more than one hour
        /// before now; subfolders are left alone, and a missing folder is silently skipped.
        /// </summary>
        private static void CleanDropFolder()
        {
            string filestore_drop_location = GetFileLocation("dropbox");
            DirectoryInfo drop_dir = new DirectoryInfo(filestore_drop_location);
            if (drop_dir.Exists)
            {
                var old_files = from i in drop_dir.GetFiles()
                                where i.LastWriteTime < DateTime.Now.AddHours(-1)
                                select i;
                // Files are enumerated once and deleted one by one; a delete that throws stops the
                // loop and leaves the remaining old files for a later call.
                foreach (FileInfo old_file in old_files) old_file.Delete();
            }
        }

        public static AttachmentStore AttachmentStore
        {
            get { return _attachmentStore; }
        }
        internal static FileInfo GetFile(string relativePath)
        {
            string location = GetFileLocation(relativePath);
            return new FileInfo(location);
        }

        internal static string GetFileLocation(string relativePath)
        {
            return System.IO.Path.Combine(FileStoreRoot.FullName, relativePath);
        } 


        /// <summary>
        /// A configured BaseUrl wins; otherwise the root is rebuilt from the current request, and
        /// with no request at all the result is null.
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
                else
                {
                    if (HttpContext.Current == null) return null;
                    Uri url = HttpContext.Current.Request.Url;
                    string uristring;
                    if (url.IsDefaultPort)
                    {
                        uristring = string.Format("{0}://{1}", url.Scheme, url.DnsSafeHost);
                    }
                    else
                    {
                        uristring = string.Format("{0}://{1}:{2}", url.Scheme, url.DnsSafeHost, url.Port);
                    }

                    if (HttpContext.Current.Request.ApplicationPath == "/")
                    {
                        return string.Format("{0}/", uristring);
                    }
                    else
                    {
                        return string.Format("{0}{1}/", uristring, HttpContext.Current.Request.ApplicationPath);
                    }
                }

            }
        }

        /// <summary>
        /// Returns null when no root URL can be built, which callers must expect outside a request
        /// without configured BaseUrl.
        /// </summary>
        public static string GetUrl(string relativePath, string name, bool downloadUrl, DateTime lastmodified)
        {
            if (string.IsNullOrEmpty(RootUrl)) return null;
            return GetUrl(RootUrl, relativePath, name, downloadUrl, lastmodified);
        }

        /// <summary>
        /// The tick count of lastModified is added so each new version of a file gets a distinct
        /// link; the file must exist on disk or null is returned.
        /// </summary>
        public static string GetUrl(string baseUrl, string relativePath, string name, bool downloadUrl, DateTime lastModified)
        {
            string unformatted = baseUrl;
            FileInfo file = GetFile(relativePath);
            if (file.Exists)
            {
                // The download link marks itself with m=d, the only difference from the view link.
                if (downloadUrl)
                {
                    return unformatted + string.Format(URL_DOWNLOAD_FORMAT_STRING, relativePath, name, lastModified.Ticks);
                }
                else
                {
                    return unformatted + string.Format(URL_FORMAT_STRING, relativePath, name, lastModified.Ticks);
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The display name defaults to the file name of the stored path.
        /// </summary>
        public static string GetUrl(string relativePath, bool downloadUrl, DateTime lastModified)
        {
            if (string.IsNullOrEmpty(RootUrl)) return null;
            FileInfo info = GetFile(relativePath);
            return GetUrl(relativePath, info.Name, downloadUrl, lastModified);
        }

        /// <summary>
        /// Accepts either a directory, removed with all its contents, or a single file; a path that
        /// matches neither is ignored.
        /// </summary>
        public static void Delete(string relativePath)
        {
            string info = GetFileLocation(relativePath);
            if (Directory.Exists(info))
            {
                Directory.Delete(info, true);
            }
            else
            {
                FileInfo file = GetFile(relativePath);
                Delete(file);
            }
        }
        internal static void Delete(FileInfo file)
        {
            Logging.TraceDebug(typeof(FileStore), TraceMessage.DeletingFromFileStore, file);
            if (file.Exists) file.Delete();
        }

        public static byte[] Read(string relativePath)
        {
            FileInfo file = GetFile(relativePath);
            Logging.TraceDebug(typeof(FileStore), TraceMessage.ReadingFromFileStore, file);
            // Assumes one Read call fills the buffer, and the file length must fit in an int-sized
            // array.
            using (FileStream stream = file.OpenRead())
            {
                byte[] output_bytes = new byte[stream.Length];
                stream.Read(output_bytes, 0, output_bytes.Length);
                return output_bytes;
            }
        }

        /// <summary>
        /// Creates the parent folder as needed and replaces any existing file at that location.
        /// </summary>
        internal static void Write(FileInfo file, byte[] data)
        {
            if (!file.Directory.Exists)
            {
                Logging.TraceDebug(typeof(FileStore), TraceMessage.CreatingDirectoryInFileStore, file.Directory);
                file.Directory.Create();
            }
            if (file.Exists) file.Delete();
            Logging.TraceDebug(typeof(FileStore), TraceMessage.WritingFileToFileStore, file, data.Length);
            File.WriteAllBytes(file.FullName, data);
        }

        internal static void Write(string relativePath, byte[] data)
        {
            FileInfo file = GetFile(relativePath);
            Write(file, data);
        }


        public static void DeleteAll(Guid id)
        {
            Logging.TraceDebug(typeof(FileStore), TraceMessage.DeletingAllForEntity, id);
            ArtworkStore.Delete(id);
            AttachmentStore.Delete(id);
        }

        /// <summary>
        /// Removes the whole store, with every stored file, and recreates an empty root. A failed
        /// delete is swallowed, and the second check then skips creation if the root still exists.
        /// </summary>
        public static void Implement()
        {
            if(FileStoreRoot.Exists)
            {
                //Delete if exists.
                try { FileStoreRoot.Delete(true); } catch { }
            }
            if(!FileStoreRoot.Exists)
            {
                //Create if it doesn't exist.
                FileStoreRoot.Create();
            }
        }

        /// <summary>
        /// Sees if there is a file at a given relative path within the filestore structure.
        /// </summary>
        public static bool Exists(string relativePath)
        {
            FileInfo file = GetFile(relativePath);
            return file.Exists;
        }

        /// <summary>
        /// Creates a file within the filestore in the drop-off folder.
        /// </summary>
        public static FileDropInfo Drop(byte[] data, string name)
        {
            Guid id = Guid.NewGuid();
            string relativePath = string.Format("dropbox/{0}", id);

            Logging.TraceInformation(typeof(FileStore), TraceMessage.DroppingFileInDropBox, name, data.Length);
            FileDropInfo info = new FileDropInfo(relativePath);
            info.Name = name;
            Write(relativePath, data);
            return info;
        }

        /// <summary>
        /// Creates a file within the filestore in the drop-off folder.
        /// </summary>
        public static FileDropInfo Drop(Stream stream, string name)
        {
            // Reads from the current stream position but sizes the buffer by the full Length, so
            // the stream must be seekable and positioned at its start.
            byte[] data = new byte[stream.Length];
            stream.Read(data, 0, data.Length);
            return Drop(data, name);
        }
        /// <summary>
        /// Creates a file within the filestore in the drop-off folder.
        /// </summary>
        public static FileDropInfo Drop(string fileLocation, string name)
        {
            FileInfo info = new FileInfo(fileLocation);
            return Drop(info, name);
        }
        /// <summary>
        /// Creates a file within the filestore in the drop-off folder.
        /// </summary>
        public static FileDropInfo Drop(FileInfo info, string name)
        {
            using (FileStream stream = info.OpenRead())
            {
                byte[] data = new byte[stream.Length];
                stream.Read(data, 0, data.Length);
                return Drop(data, name);
            }
        }

        /// <summary>
        /// Creates a file within the filestore in the drop-off folder.
        /// </summary>
        public static FileDropInfo Drop(FileInfo info)
        {
            return Drop(info, info.Name);
        }
        /// <summary>
        /// Creates a file within the filestore in the drop-off folder.
        /// </summary>
        public static FileDropInfo Drop(string fileLocation)
        {
            FileInfo info = new FileInfo(fileLocation);
            return Drop(info);
        }
    }

    /// <summary>
    /// Persisted record of a stored file; Location is a path relative to the file store root.
    /// </summary>
    [Model.Attribute.AvailablePermission(Security.AuthorizationLevel.None)]
    [Model.Attribute.PersistedEntity]
    public class FileInformation : Model.DefaultStorableObject
    {

        [Model.Attribute.PersistedState]
        public virtual int Size
        {
            get;
            set;
        }

        [Model.Attribute.PersistedState]
        public virtual string Name
        {
            get;
            set;
        }

        [Model.Attribute.PersistedState]
        public virtual string Location
        {
            get;
            set;
        }

        [Model.Attribute.PersistedState]
        public virtual Guid ReferencedID
        {
            get;
            set;
        }

        /// <summary>
        /// Deleting the record also deletes its file, or folder, from disk.
        /// </summary>
        protected override void OnDeleting()
        {
            base.OnDeleting();
            FileStore.Delete(Location);
        }

        public virtual byte[] GetFile()
        {
            return FileStore.Read(this.Location);
        }
    }

    public class AttachmentData
    {
        public byte[] Data { get; set; }

        public string Name { get; set; }
    }

    public class FileStoreFile
    {
        public string Name { get; set; }

        public string Url { get; set; }
    }


    public class AttachmentInfo : FileStoreFile
    {
        public Guid ID { get; set; }

        public string Location { get; set; }

        public string RelativeLocation { get; set; }

        /// <summary>
        /// This returns null for an unsaved ID. For an unknown ID, GetFile returns empty data, so
        /// the result here is a null Data.
        /// </summary>
        public byte[] GetData()
        {
            if (this.ID == Guid.Empty)
                return null;

            AttachmentData data = FileStore.AttachmentStore.GetFile(this.ID);
            if (data == null)
                return null;

            return data.Data;
        }
    }

    public class FileStoreInfo
    {
        public List<AttachmentInfo> Attachments { get; set; }

        public ArtworkInfo Image { get; set; }
    }
}
