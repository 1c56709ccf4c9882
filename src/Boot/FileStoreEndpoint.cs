using System;
using System.Linq;
using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.API.Request;
using CALRIBEX.TELRARA.Model.FileStore;
using CALRIBEX.TELRARA.Module.Endpoint;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Boot
{
    /// <summary>
    /// Serves what the file store hands out URLs for, on GET and without a token; the pipeline
    /// answers If-Modified-Since from GetContentLastModified. Content that is not there is not
    /// found.
    /// </summary>
    public abstract class FileStoreEndpoint : IHTTPEndpoint
    {
        public abstract void ProcessRequest(IAPIContext context);

        public abstract DateTime? GetContentLastModified(IAPIContext context);

        /// <summary>
        /// Writes the data as the body; with a download name it is sent as an attachment of that name.
        /// </summary>
        protected static void Write(IAPIContext context, byte[] data, string contentType, string downloadName)
        {
            context.Response.ContentType = contentType;
            if (downloadName != null)
                context.Response.Headers["Content-Disposition"] = String.Format("attachment; filename=\"{0}\"", downloadName);
            context.Response.OutputStream.Write(data, 0, data.Length);
        }

        public RawToken GetAuthenticationToken(IAPIContext context)
        {
            return null;
        }

        public IErrorHander GetErrorHandler(IAPIContext context)
        {
            return ErrorHandler.Default;
        }

        public void ProcessMetaRequest(IAPIContext context)
        {
        }

        public APIMethod GetSupportedMethods(IAPIContext context)
        {
            return APIMethod.Get;
        }

        public APIMethod GetMaxSupportedMethods(IAPIContext context)
        {
            return APIMethod.Get;
        }

        public IContentPointer GetRequestPointer(IAPIContext context)
        {
            return null;
        }
    }

    /// <summary>
    /// filestore/{relative path}: a file of the file store (FileStore.GetUrl, an attachment's
    /// Url). With requestmode=download it is sent as a download named by the filename parameter,
    /// else by the file's own name; the type parameter, else the name's extension, gives its type.
    /// </summary>
    public class FileStoreFileEndpoint : FileStoreEndpoint
    {
        public override void ProcessRequest(IAPIContext context)
        {
            string path = GetPath(context);
            string name = context.Request.GetValue("requestmode") == "download" ? context.Request.GetValue("filename") ?? System.IO.Path.GetFileName(path) : null;
            Write(context, FileStore.Read(path), context.Request.GetValue("type") ?? MimeTypeRetriever.GetMimeTypeFromFileName(path), name);
        }

        public override DateTime? GetContentLastModified(IAPIContext context)
        {
            return FileStore.GetLastModifiedDate(GetPath(context));
        }

        /// <summary>
        /// The request path, when it names a file inside the file store.
        /// </summary>
        private static string GetPath(IAPIContext context)
        {
            var file = FileStore.GetFile(context.Request.RequestPath);
            if (!file.Exists || !file.FullName.StartsWith(FileStore.FileStoreRoot.FullName + System.IO.Path.DirectorySeparatorChar))
                throw new APIException(context, StatusCode.PATH_NOT_FOUND);
            return context.Request.RequestPath;
        }
    }

    /// <summary>
    /// mediastore/media/{index}: the image of a media item (MediaInformation's URLs). With size
    /// (WxH), resizemode (a ScaleMode number) or area (x,y,width,height) it is brought to that
    /// size through the artwork store's crop and resize cache, else it is the original.
    /// </summary>
    public class MediaStoreEndpoint : FileStoreEndpoint
    {
        public override void ProcessRequest(IAPIContext context)
        {
            MediaInformation media = GetMedia(context);
            int[] size = GetNumbers(context.Request.GetValue("size"), 'x', 2);
            int[] area = GetNumbers(context.Request.GetValue("area"), ',', 4);
            int mode;
            int.TryParse(context.Request.GetValue("resizemode"), out mode);
            byte[] data = size.Concat(area).Any(i => i > 0)
                ? media.GetAlternateSizeData(size[0], size[1], area[0], area[1], area[2], area[3], (ScaleMode)mode)
                : media.GetOriginalData();
            Write(context, data, media.MimeType, null);
        }

        public override DateTime? GetContentLastModified(IAPIContext context)
        {
            return FileStore.GetLastModifiedDate(GetMedia(context).FileLocation);
        }

        private static MediaInformation GetMedia(IAPIContext context)
        {
            int index;
            MediaInformation media = int.TryParse(context.Request.RequestPath, out index) ? FileStore.ArtworkStore.GetMediaByID(index) : null;
            if (media == null || !media.HasImage)
                throw new APIException(context, StatusCode.PATH_NOT_FOUND);
            return media;
        }

        /// <summary>
        /// The count numbers of "1x2" or "1,2,3,4"; zeros when the value is missing or has another count.
        /// </summary>
        private static int[] GetNumbers(string value, char separator, int count)
        {
            var numbers = new int[count];
            string[] parts = (value ?? "").Split(separator);
            for (int i = 0; i < count && parts.Length == count; i++)
                int.TryParse(parts[i], out numbers[i]);
            return numbers;
        }
    }

    /// <summary>
    /// package/attachment/{owner id}: the zip of all attachments of an entity
    /// (AttachmentStore.GetDownloadAllLink), as a download; last modified when its newest file was.
    /// </summary>
    public class AttachmentPackageEndpoint : FileStoreEndpoint
    {
        public override void ProcessRequest(IAPIContext context)
        {
            Guid id = GetOwner(context);
            Write(context, FileStore.AttachmentStore.GetFiles(id), "application/zip", id + ".zip");
        }

        public override DateTime? GetContentLastModified(IAPIContext context)
        {
            return FileStore.AttachmentStore.Get(GetOwner(context)).ToList().Max(i => FileStore.GetLastModifiedDate(i.FileLocation));
        }

        private static Guid GetOwner(IAPIContext context)
        {
            Guid id;
            if (!Guid.TryParse(context.Request.RequestPath, out id) || !FileStore.AttachmentStore.Get(id).Any())
                throw new APIException(context, StatusCode.PATH_NOT_FOUND);
            return id;
        }
    }
}
