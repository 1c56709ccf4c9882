using System.Collections.Generic;
using System.Web;
using System;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Resources;
using System.Web.Hosting;

namespace CALRIBEX.TELRARA.Model
{
    public class FileDropInfo
    {
        internal FileDropInfo(string relativePath, string mimeType)
        {
            this.RelativePath = relativePath;
            this.MimeType = mimeType;
        }

        public Guid ID { get; set; }

        public string MimeType { get; private set; }

        public string Name { get; set; }

        /// <summary>
        /// The URL is built on every read with DateTime.Now. The overload that takes a name is used
        /// only when Name has been set.
        /// </summary>
        public string Url
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Name))
                    return FileStore.FileStore.GetUrl(this.RelativePath, this.MimeType, this.Name, true, DateTime.Now);
                else
                    return FileStore.FileStore.GetUrl(this.RelativePath, this.MimeType, true, DateTime.Now);

            }
        }

        public string RelativePath { get; private set; }



    }
}
