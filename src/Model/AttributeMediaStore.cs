using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// The media store that reads the media groups from the [AvailableImage], [AvailableAttachment]
    /// and [AvailableVideo] attributes of a type, its base types and its interfaces. Group names
    /// are compared ignoring case and given out in lower case, the way the file store keeps them.
    /// </summary>
    public class AttributeMediaStore : IMediaStore
    {
        private static IEnumerable<AvailableMediaAttribute> GetGroups(Type type)
        {
            return type.GetCustomAttributes(typeof(AvailableMediaAttribute), true)
                .Concat(type.GetInterfaces().SelectMany(i => i.GetCustomAttributes(typeof(AvailableMediaAttribute), true)))
                .Cast<AvailableMediaAttribute>()
                .OrderBy(a => a.Index);
        }

        private static T GetGroup<T>(Type type, string groupName) where T : AvailableMediaAttribute
        {
            return GetGroups(type).OfType<T>().FirstOrDefault(a => String.Equals(a.Name, groupName, StringComparison.OrdinalIgnoreCase));
        }

        public string GetDefaultMediaGroup(Type type)
        {
            var images = GetGroups(type).OfType<AvailableImageAttribute>();
            var group = images.FirstOrDefault(a => a.IsDefaultImage) ?? images.FirstOrDefault();
            return group == null ? null : group.Name.ToLower();
        }

        public IEnumerable<string> GetMediaGroups(Type type)
        {
            return GetGroups(type).Select(a => a.Name.ToLower()).Distinct().ToList();
        }

        public string GetVideoProperty(Type type, string groupName)
        {
            var group = GetGroup<AvailableVideoAttribute>(type, groupName);
            return group == null ? null : group.StorageProperty;
        }

        public MediaType GetMediaGroupType(Type type, string groupName)
        {
            var group = GetGroup<AvailableMediaAttribute>(type, groupName);
            if (group == null)
                throw new ModelException(String.Format("{0} has no media group {1}.", type.FullName, groupName));
            return group.Type;
        }

        /// <summary>
        /// The most images the group holds; 0 is no limit.
        /// </summary>
        public int GetArtworkMediaGroupSize(Type type, string groupName)
        {
            var group = GetGroup<AvailableImageAttribute>(type, groupName);
            return group == null ? 0 : group.MaxCount;
        }

        /// <summary>
        /// The most attachments the group holds; 0 is no limit.
        /// </summary>
        public int GetAttachmentMediaGroupSize(Type type, string groupName)
        {
            var group = GetGroup<AvailableAttachmentAttribute>(type, groupName);
            return group == null ? 0 : group.MaxCount;
        }

        /// <summary>
        /// Size.Empty when the group sets no destination size.
        /// </summary>
        public Size GetMediaGroupDestinationSize(Type type, string groupName)
        {
            var group = GetGroup<AvailableImageAttribute>(type, groupName);
            if (group == null || group.DestinationWidth <= 0 || group.DestinationHeight <= 0)
                return Size.Empty;
            return new Size(group.DestinationWidth, group.DestinationHeight);
        }

        public bool ForceRatioOnAdd(Type type, string groupName)
        {
            var group = GetGroup<AvailableImageAttribute>(type, groupName);
            return group != null && group.ForceRatioOnAdd;
        }
    }
}
