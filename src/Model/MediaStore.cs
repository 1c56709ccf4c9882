using System;
using System.Collections.Generic;
using System.Drawing;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Provides a reflection for the underlying <see cref="T:CALRIBEX.TELRARA.Model.IMediaStore"/>
    /// </summary>
    public static class MediaStore
    {
        #region Fields

        /// <summary>
        /// Guards the lazy creation of the adapter so concurrent first callers build only one.
        /// </summary>
        static object _syncLock = new object();
        static IMediaStore _adapter;

        #endregion

        #region Properties

        /// <summary>
        /// Created on first use from the application configuration, then reused for the life of the
        /// process.
        /// </summary>
        internal static IMediaStore Adapter
        {
            get
            {
                 // The unlocked check skips the lock once the adapter exists; the second check
                 // inside the lock stops a thread that waited from creating a second adapter.
                 if (_adapter == null)
                {
                    lock (_syncLock)
                    {
                        if (_adapter == null)
                        {
                            _adapter = Application.Configuration.MediaStore.CreateMediaStoreAdapter();
                        }
                    }
                }

                return _adapter;
            }
        }

        #endregion

        #region Methods

        public static string GetDefaultMediaGroup(Type type)
        {
            return Adapter.GetDefaultMediaGroup(type);
        }

        /// <summary>
        /// True only when the type has a non-empty default group and it matches name exactly. A
        /// null or empty default never matches, not even a null or empty name.
        /// </summary>
        public static bool IsDefaultMediaGroup(Type type, string name)
        {
            string value = GetDefaultMediaGroup(type);

            if (string.IsNullOrEmpty(value))
                return false;

            return value == name;
        }

        public static IEnumerable<string> GetMediaGroups(Type type)
        {
            return Adapter.GetMediaGroups(type);
        }

        public static string GetVideoProperty(Type type, string groupName)
        {
            return Adapter.GetVideoProperty(type, groupName);
        }

        public static MediaType GetMediaGroupType(Type type, string groupName)
        {
            return Adapter.GetMediaGroupType(type, groupName);
        }

        public static int GetArtworkMediaGroupSize(Type type, string groupName)
        {
            return Adapter.GetArtworkMediaGroupSize(type, groupName);
        }

        public static int GetAttachmentMediaGroupSize(Type type, string groupName)
        {
            return Adapter.GetAttachmentMediaGroupSize(type, groupName);
        }

        public static Size GetMediaGroupDestinationSize(Type type, string groupName)
        {
            return Adapter.GetMediaGroupDestinationSize(type, groupName);
        }

        public static bool ForceRatioOnAdd(Type type, string groupName)
        {
            return Adapter.ForceRatioOnAdd(type, groupName);
        }

        #endregion
    }
}
