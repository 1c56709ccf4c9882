/*
 * Registers the file and media information types. It also adds CleanupFileStore as a process with
 * arguments 3 and 0, and DeleteFileStore as an implement script.
 */
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Module
{
	public class FileStoreModule : Model.Module
	{
		protected override void Initialize()
		{
			RegisterType<CALRIBEX.TELRARA.Model.FileStore.FileInformation>();
			RegisterType<CALRIBEX.TELRARA.Model.FileStore.MediaInformation>();

            RegisterProcess<Workflow.Builtin.FileStore.CleanupFileStore>(3, 0);
            RegisterImplementScript<Workflow.Builtin.FileStore.DeleteFileStore>();
        }
	}
}
