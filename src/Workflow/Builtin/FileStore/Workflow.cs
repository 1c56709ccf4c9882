using System;
using System.IO;

namespace CALRIBEX.TELRARA.Workflow.Builtin.FileStore
{
    using Microsoft.VisualBasic.FileIO;

    using CALRIBEX.TELRARA.Model.FileStore;
    using CALRIBEX.TELRARA.Model.StateSynchronizer;
    using CALRIBEX.TELRARA.Security.Principal;

    /// <summary>
    /// WorkFlow: DeleteFileStore,
    /// DescriptionDeletes the contents of the file store which includes the Client, Document, DestinationObject and FileStore file.This is an optional workflow package.This delete function is needed in some test cases to fore the file store  to be empty.
    /// </summary>
    public class DeleteFileStore : IPackage, IStateSynchronizer
    {
        /// <summary>
        /// Optional package that empties the whole file store so test cases start from an empty
        /// store.
        /// </summary>
        public void Apply()
        {
            // Any failure here, including a store root that does not exist, is caught and ignored,
            // so applying this package never throws.
            try
            {
                // Removes the store root with all its contents by sending it to the recycle bin;
                // only error dialogs can appear.
                FileSystem.DeleteDirectory(CALRIBEX.TELRARA.Model.FileStore.FileStore.FileStoreRoot.FullName, Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
            }
            catch (Exception ex)
            {
            }
        }
    }

    /// <summary>
    /// Cleans up the file store. This is an optional workflow package.
    /// </summary>
    public class CleanupFileStore : IPackage, IStateSynchronizer
    {
        public void Apply()
        {
            CALRIBEX.TELRARA.Model.FileStore.FileStore.Clean();
        }
    }

    /// <summary>
    /// Optional package that moves the default user folder into the working directory, rebuilds the
    /// users' home and moves the "default" folder back into it.
    /// </summary>
    public class CleanupUsersFolder : IPackage, IStateSynchronizer
    {
        public void Apply()
        {
            /// Move the default users working folder from User.DefaultHomeDirectory into the working directory
            DirectoryInfo directoryDefaultUserFolder = new DirectoryInfo(User.DefaultHomeDirectory);
            // The default folder is moved out before the users' home is deleted, so it survives
            // that delete. MoveTo throws if a folder with the same name already exists in the
            // working directory.
            if (directoryDefaultUserFolder.Exists)
                directoryDefaultUserFolder.MoveTo(
                                                    Application.Configuration.Environment.WorkingDirectory.FullName + "\\" + directoryDefaultUserFolder.Name);

            /// delete Users Home
            DirectoryInfo directoryUsersHome = new DirectoryInfo(User.HomeDirectoryLocation);
            if (directoryUsersHome.Exists)
                FileSystem.DeleteDirectory(directoryUsersHome.FullName, Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);

            /// try to find default location in the working directory
            DirectoryInfo directoryNew = new DirectoryInfo(Application.Configuration.Environment.WorkingDirectory.FullName + "\\default");
            // The folder is only moved back when a "default" folder is found in the working
            // directory.
            if (directoryNew.Exists)
            { /// create User Home
                if (!Directory.Exists(User.HomeDirectoryLocation))
                {
                    Directory.CreateDirectory(User.HomeDirectoryLocation);
                }
                // The folder keeps the name the default user folder had before the move.
                directoryNew.MoveTo(User.HomeDirectoryLocation + "\\" + directoryDefaultUserFolder.Name);
            }
        }
    }
}
