using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.FileStore;

namespace CALRIBEX.TELRARA.Model
{
    public static partial class EntityHelper
    {
        /// <summary>
        /// Stores the data as the file named fileName in the entity's attachment group.
        /// </summary>
        public static FileInformation AddAttachment(IEntity entity, string fileName, string mediaGroupName, byte[] data)
        {
            return FileStore.FileStore.AttachmentStore.AddAttachment(entity, mediaGroupName, fileName, data);
        }

        /// <summary>
        /// The attachments of the entity in all its groups.
        /// </summary>
        public static IEnumerable<FileInformation> GetAllAttachmentInfo(IEntity entity)
        {
            return FileStore.FileStore.AttachmentStore.Get(entity.ID);
        }
    }
}
