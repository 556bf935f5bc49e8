// Stand-in for the IMAPI2 media items (IMAPI2.MediaItem): a file that adds itself to the root of
// a disc image of the IMAPI2 stand-in.
using System.IO;
using IMAPI2.Interop;

namespace IMAPI2.MediaItem
{
	public interface IMediaItem
	{
		void AddToFileSystem(IFsiDirectoryItem rootItem);
	}

	public class FileItem : IMediaItem
	{
		private readonly string path;

		public FileItem(string path)
		{
			this.path = path;
		}

		public void AddToFileSystem(IFsiDirectoryItem rootItem)
		{
			rootItem.AddFile(Path.GetFileName(path), new ManagedIStream(File.OpenRead(path)));
		}
	}
}
