using System.Collections.Generic;
using System.Web;
using System;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Resources;
using System.Web.Hosting;

namespace CALRIBEX.TELRARA.Model
{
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

    public class FileDropInfo
    {
        internal FileDropInfo(string relativePath)
        {
            this.RelativePath = relativePath;
        }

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
                    return FileStore.GetUrl(this.RelativePath, this.Name, true, DateTime.Now);
                else
                    return FileStore.GetUrl(this.RelativePath, true, DateTime.Now);

            }
        }

        public string RelativePath { get; private set; }



    }
}
