using System;
using System.Collections.Generic;
using System.Drawing;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// The media groups a type offers (images, attachments, videos) with their sizes; read through
    /// <see cref="MediaStore"/>.
    /// </summary>
    public interface IMediaStore
    {
        string GetDefaultMediaGroup(Type type);

        IEnumerable<string> GetMediaGroups(Type type);

        string GetVideoProperty(Type type, string groupName);

        MediaType GetMediaGroupType(Type type, string groupName);

        int GetArtworkMediaGroupSize(Type type, string groupName);

        int GetAttachmentMediaGroupSize(Type type, string groupName);

        Size GetMediaGroupDestinationSize(Type type, string groupName);

        bool ForceRatioOnAdd(Type type, string groupName);
    }
}
