using System;
using System.IO;
using System.Linq;
using System.Web;
using CALRIBEX.TELRARA.Diagnostics;

namespace CALRIBEX.TELRARA.Model.FileStore
{
	/// <summary>
	/// Static entry point for the file store; every relative path resolves under the "filestore"
	/// folder in the working directory.
	/// </summary>
	public static class FileStore
	{
		#region Protected/Private Static Members

		private static DirectoryInfo _fileStoreRoot;

		internal static DirectoryInfo FileStoreRoot
		{
			get
			{
				// Resolved lazily on first use and cached, so the working directory must be
				// configured before any file store call.
				if (_fileStoreRoot == null)
				{
					_fileStoreRoot = new DirectoryInfo(System.IO.Path.Combine(Application.Configuration.Environment.WorkingDirectory.FullName, "filestore"));
				}
				return _fileStoreRoot;
			}
		}

		#endregion

		#region Public Methods

		public static long GetFileSize(string relativePath)
		{
			var file = GetFile(relativePath);
			// A missing file counts as zero bytes rather than throwing.
			if (file.Exists)
				return file.Length;
			return 0;
		}

		#endregion

		#region ArtworkStore

		private static ArtworkStore _artworkStore = new ArtworkStore();

		public static ArtworkStore ArtworkStore
		{
			get { return _artworkStore; }
		}

		#endregion

		#region Clean

		public static void Clean()
		{
			// Artwork and attachments are cleaned before the drop folder.
			ArtworkStore.Clean();
			AttachmentStore.Clean();
			CleanDropFolder();
		}

		private static void CleanDropFolder()
		{
			var dir = new DirectoryInfo(GetFileLocation("dropbox"));
			if (dir.Exists)
			{
				// Only dropped files last written more than an hour ago are removed, so recent
				// uploads that are still being processed stay.
				foreach (var file in dir.GetFiles().Where(i => i.LastWriteTime < DateTime.Now.AddHours(-1)))
				{
					file.Delete();
				}
			}
		}

		#endregion

		#region Attachment

		private static AttachmentStore _attachmentStore = new AttachmentStore();

		public static AttachmentStore AttachmentStore
		{
			get { return _attachmentStore; }
		}

		#endregion

		#region Protected Static Methods

		internal static FileInfo GetFile(string relativePath)
		{
			return new FileInfo(GetFileLocation(relativePath));
		}

		internal static DirectoryInfo GetDirectory(string relativePath)
		{
			return new DirectoryInfo(GetFileLocation(relativePath));
		}

		public static DateTime? GetLastModifiedDate(string relativePath)
		{
			var file = GetFile(relativePath);
			if (file.Exists)
				return (DateTime?)file.LastWriteTimeUtc;
			return null;
		}

		internal static string GetFileLocation(string relativePath)
		{
			return System.IO.Path.Combine(FileStoreRoot.FullName, relativePath);
		}

		public static string RootUrl
		{
			get
			{
				// A configured base URL takes precedence; without one, a URL can only be built
				// inside a web request, otherwise null is returned.
				if (Application.Configuration != null && Application.Configuration.FileStore != null && !string.IsNullOrEmpty(Application.Configuration.FileStore.BaseUrl))
					return Application.Configuration.FileStore.BaseUrl;
				if (HttpContext.Current == null)
					return null;
				return Application.GetUrl("");
			}
		}

		private const string URL_FORMAT_STRING = "filestore/{0}";
		private const string URL_DOWNLOAD_FORMAT_STRING = "filestore/{0}?requestmode=download&filename={1}&t={2}&type={3}";

		public static string GetUrl(string relativePath, String contentType, string name = null, bool downloadUrl = false, DateTime? lastmodified = null)
		{
			if (string.IsNullOrEmpty(RootUrl))
				return null;
			return GetUrl(RootUrl, relativePath, contentType, name, downloadUrl, lastmodified);
		}

		public static string GetUrl(string baseUrl, string relativePath, String contentType, string name = null, bool downloadUrl = false, DateTime? lastModified = null)
		{
			// Without a modification date the current time is used, so each call yields a
			// different t value and defeats caching.
			if (!lastModified.HasValue)
				lastModified = DateTime.Now;
			var retval = baseUrl;
			// Base URL and relative path are joined directly, so the base URL must end with a
			// slash.
			if (downloadUrl)
				return retval + String.Format(URL_DOWNLOAD_FORMAT_STRING, relativePath, HttpUtility.UrlEncode(name), lastModified.Value.Ticks, HttpUtility.UrlEncode(contentType));
			// The view format only uses the path; name and ticks are passed but ignored.
			return retval + String.Format(URL_FORMAT_STRING, relativePath, name, lastModified.Value.Ticks);
		}

		public static string GetUrl(string relativePath, string contentType, bool downloadUrl, DateTime lastModified)
		{
			if (string.IsNullOrEmpty(RootUrl))
				return null;
			var file = GetFile(relativePath);
			// The download file name is taken from the last segment of the relative path.
			return GetUrl(relativePath, contentType, file.Name, downloadUrl, (DateTime?)lastModified);
		}

		#endregion

		#region Delete

		/// <summary>
		/// Deletes the file or directory at the relative path
		/// </summary>
		/// <param name="relativePath"></param>
		public static void Delete(string relativePath)
		{
			var location = GetFileLocation(relativePath);
			// A directory is removed recursively; anything else is treated as a file, and a
			// missing file is tolerated.
			if (Directory.Exists(location))
			{
				Directory.Delete(location, true);
			}
			else
			{
				Delete(GetFile(relativePath));
			}
		}

		public static void DeleteFilesFromDirectory(string relativePath, string searchString)
		{
			var directory = GetDirectory(relativePath);
			if (directory.Exists)
			{
				foreach (var file in directory.GetFiles(searchString))
				{
					if (file.Exists)
						file.Delete();
				}

				// The directory is removed once no files remain in it; subdirectories make the
				// delete throw.
				if (directory.GetFiles().Count() == 0)
					directory.Delete();
			}
		}

		internal static void Delete(FileInfo file)
		{
			Logging.TraceDebug(typeof(FileStore), Resources.TraceMessage.DeletingFromFileStore, file);
			if (file.Exists)
				file.Delete();
			// Emptying a file's folder removes the folder too; failure here is logged and ignored.
			if (file.Directory.Exists && file.Directory.GetFiles().Count() == 0)
			{
				try
				{
					file.Directory.Delete(true);
				}
				catch
				{
					Logging.TraceWarning(typeof(FileStore), string.Format("Directory {0} could not be deleted, skipping", file.Directory));
				}
			}
		}
		#endregion

		#region Read

		/// <summary>
		/// Gets data from the file store
		/// </summary>
		/// <param name="relativePath"></param>
		/// <returns></returns>
		public static byte[] Read(string relativePath)
		{
			var file = GetFile(relativePath);
			Logging.TraceDebug(typeof(FileStore), Resources.TraceMessage.ReadingFromFileStore, file);
			using (var stream = file.OpenRead())
			{
				var buf = new byte[stream.Length];
				// A single Read call is assumed to fill the buffer with the whole file.
				stream.Read(buf, 0, buf.Length);
				return buf;
			}
		}

		/// <summary>
		/// Returns a stream with the input of the resource.
		/// </summary>
		/// <param name="relativePath"></param>
		/// <returns></returns>
		public static Stream ReadFromStream(string relativePath)
		{
			var file = GetFile(relativePath);
			Logging.TraceDebug(typeof(FileStore), Resources.TraceMessage.ReadingFromFileStore, file);
			// The caller owns the returned stream and must dispose it.
			return file.OpenRead();
		}

		#endregion

		#region Write

		internal static void Write(FileInfo file, byte[] data)
		{
			if (!file.Directory.Exists)
			{
				Logging.TraceDebug(typeof(FileStore), Resources.TraceMessage.CreatingDirectoryInFileStore, file.Directory);
				file.Directory.Create();
			}

			// An existing file is always removed first, so null data leaves no file at all.
			if (file.Exists)
				file.Delete();

			if (data != null)
			{
				Logging.TraceDebug(typeof(FileStore), Resources.TraceMessage.WritingFileToFileStore, file, data.Length);
				System.IO.File.WriteAllBytes(file.FullName, data);
			}
		}

		/// <summary>
		/// Does a low-level file write with the provided data.
		/// </summary>
		/// <param name="relativePath"></param>
		/// <param name="data"></param>
		public static void Write(string relativePath, byte[] data)
		{
			Write(GetFile(relativePath), data);
		}

		#endregion

		#region DeleteAll

		/// <summary>
		/// Deletes all persisted datas where the specified entity is the owner.
		/// </summary>
		/// <param name="id"></param>
		public static void DeleteAll(Guid id)
		{
			// Removes artworks first, then attachments, for the owning entity.
			Logging.TraceDebug(typeof(FileStore), Resources.TraceMessage.DeletingAllForEntity, id);
			ArtworkStore.RemoveAllArtworks(id);
			AttachmentStore.RemoveAllAttachments(id);
		}

		#endregion

		#region Implement

		/// <summary>
		/// Wipes the whole file store and recreates it empty; if the delete fails, startup carries
		/// on with the existing folder.
		/// </summary>
		public static void Implement()
		{
			if (FileStoreRoot.Exists)
			{
				try
				{
					FileStoreRoot.Delete(true);
				}
				catch
				{
					//Indien een FileStore map al bestaat en niet verwijderd kan worden, dan moet de applicatie toch zonder fouten kunnen opstarten.
				}
			}
			if (!FileStoreRoot.Exists)
			{
				FileStoreRoot.Create();
			}
		}

		public static bool Exists(string relativePath)
		{
			return GetFile(relativePath).Exists;
		}

		#endregion

		#region Drop

		public static FileDropInfo Drop(byte[] data, string name)
		{
			// The MIME type comes from the given name; the stored file itself is named by a new
			// GUID in the dropbox folder.
			var mimetype = MimeTypeRetriever.GetMimeTypeFromFileName(name);
			var id = Guid.NewGuid();
			var relativePath = String.Format("dropbox/{0}", id);
			// data must not be null, since its length is logged before writing.
			Logging.TraceInformation(typeof(FileStore), Resources.TraceMessage.DroppingFileInDropBox, name, data.Length);
			var retval = new FileDropInfo(relativePath, mimetype);
			retval.Name = name;
			retval.ID = id;
			Write(relativePath, data);
			return retval;
		}

		public static FileDropInfo Drop(Stream stream, string name)
		{
			// The stream must support Length, and it is read from its current position.
			var buf = new byte[stream.Length];
			int total = 0, count;
			while (total < buf.Length && (count = stream.Read(buf, total, buf.Length - total)) > 0)
				total += count;
			return Drop(buf, name);
		}

		public static FileDropInfo Drop(FileInfo info)
		{
			using (var stream = info.OpenRead())
			{
				var buf = new byte[stream.Length];
				stream.Read(buf, 0, buf.Length);
				return Drop(buf, info.Name);
			}
		}

		public static FileDropInfo Drop(String fileLocation)
		{
			return Drop(new FileInfo(fileLocation));
		}

		#endregion
	}
}
