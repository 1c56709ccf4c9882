using System;

namespace CALRIBEX.TELRARA.Model.FileStore
{
    /// <summary>
    /// The MIME type of a file by its extension.
    /// </summary>
    public static class MimeTypeRetriever
    {
        /// <summary>
        /// "application/octet-stream" for no name or an unknown extension.
        /// </summary>
        public static string GetMimeTypeFromFileName(string fileName)
        {
            if (String.IsNullOrEmpty(fileName))
                return "application/octet-stream";
            return System.Web.MimeMapping.GetMimeMapping(fileName);
        }
    }
}
