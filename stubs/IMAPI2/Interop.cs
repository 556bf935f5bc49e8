// Stand-in for the IMAPI2 COM interop (IMAPI2.Interop): the disc master, recorder, data writer and
// file system image that 008 calls. The recorders are those listed in $DH_MACHINE/recorders.xml;
// a recorder's disc is the folder $DH_MACHINE/disc/<recorder id>, and writing an image to it
// leaves there the files of the image.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Xml.Linq;

namespace IMAPI2.Interop
{
	[Flags]
	public enum FsiFileSystems
	{
		FsiFileSystemISO9660 = 1,
		FsiFileSystemJoliet = 2,
	}

	/// <summary>
	/// progress: an IDiscFormat2DataEventArgs, the sectors written so far.
	/// </summary>
	public delegate void DiscFormat2Data_EventHandler(object sender, object progress);

	/// <summary>
	/// A write's progress in sectors of 2048 bytes: the image takes SectorCount sectors from
	/// StartLba on, and those up to LastWrittenLba are written.
	/// </summary>
	public interface IDiscFormat2DataEventArgs
	{
		int StartLba { get; }
		int SectorCount { get; }
		int LastWrittenLba { get; }
	}

	internal class DiscFormat2DataEventArgs : IDiscFormat2DataEventArgs
	{
		public int StartLba { get; set; }
		public int SectorCount { get; set; }
		public int LastWrittenLba { get; set; }
	}

	/// <summary>
	/// The machine's recorders; an index gives the recorder's unique id.
	/// </summary>
	public class MsftDiscMaster2
	{
		private readonly List<string> recorders = Machine.RecorderIds();

		public int Count
		{
			get { return recorders.Count; }
		}

		public string this[int index]
		{
			get { return recorders[index]; }
		}
	}

	public class MsftDiscMaster2Class : MsftDiscMaster2
	{
	}

	public interface IDiscRecorder2
	{
		string ActiveDiscRecorder { get; }
		void InitializeDiscRecorder(string recorderUniqueId);
		void EjectMedia();
	}

	public class MsftDiscRecorder2 : IDiscRecorder2
	{
		public string ActiveDiscRecorder { get; private set; }

		public void InitializeDiscRecorder(string recorderUniqueId)
		{
			if (!Machine.RecorderIds().Contains(recorderUniqueId))
				throw new ArgumentException("No recorder with the id " + recorderUniqueId, "recorderUniqueId");
			ActiveDiscRecorder = recorderUniqueId;
		}

		/// <summary>
		/// The disc stays in its folder; only a recorder that was never opened fails.
		/// </summary>
		public void EjectMedia()
		{
			if (ActiveDiscRecorder == null)
				throw new InvalidOperationException("The recorder is not initialized");
		}
	}

	public class MsftDiscRecorder2Class : MsftDiscRecorder2
	{
	}

	/// <summary>
	/// Writes an image of MsftFileSystemImage to the disc in Recorder.
	/// </summary>
	public class MsftDiscFormat2Data
	{
		private bool cancelled;

		public IDiscRecorder2 Recorder { get; set; }
		public string ClientName { get; set; }
		public bool ForceMediaToBeClosed { get; set; }
		public event DiscFormat2Data_EventHandler Update;

		private string Disc
		{
			get { return Machine.DiscFolder(Recorder.ActiveDiscRecorder); }
		}

		public bool MediaHeuristicallyBlank
		{
			get { return !Directory.Exists(Disc) || !Directory.EnumerateFileSystemEntries(Disc).Any(); }
		}

		/// <summary>
		/// What an image needs to import the disc's last session: here the disc's folder.
		/// </summary>
		public object[] MultisessionInterfaces
		{
			get { return new object[] { Disc }; }
		}

		/// <summary>
		/// The written session is what the disc shows afterwards, as on a multisession disc: the
		/// files of the image, which hold those of earlier sessions only if it imported them.
		/// </summary>
		public void Write(IStream data)
		{
			var image = data as ManagedIStream;
			if (image == null)
				throw new ArgumentException("Not an image of MsftFileSystemImage", "data");
			var reader = new BinaryReader(image.Stream, Encoding.UTF8);
			if (reader.ReadString() != MsftFileSystemImage.Signature)
				throw new ArgumentException("Not an image of MsftFileSystemImage", "data");

			cancelled = false;
			string disc = Disc;
			if (Directory.Exists(disc))
				Directory.Delete(disc, true);
			int sectors = (int)((image.Stream.Length + 2047) / 2048);
			for (string path = reader.ReadString(); path.Length > 0; path = reader.ReadString())
			{
				string file = Path.Combine(disc, path);
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				using (var output = File.Create(file))
				{
					for (int count = reader.ReadInt32(); count > 0; count = reader.ReadInt32())
					{
						if (cancelled)
							throw new OperationCanceledException("The write was cancelled");
						output.Write(reader.ReadBytes(count), 0, count);
						if (Update != null)
							Update(this, new DiscFormat2DataEventArgs
							{
								SectorCount = sectors,
								LastWrittenLba = (int)((image.Stream.Position + 2047) / 2048),
							});
					}
				}
			}
		}

		public void CancelWrite()
		{
			cancelled = true;
		}
	}

	public class MsftDiscFormat2DataClass : MsftDiscFormat2Data
	{
	}

	/// <summary>
	/// A disc image in the making. The image (ImageStream of CreateResultImage) is: the signature,
	/// then per file its path in the image and its data in chunks (length, bytes) ending with a
	/// length 0, then an empty path.
	/// </summary>
	public class MsftFileSystemImage
	{
		internal const string Signature = "IMAPI2 stand-in image";

		private readonly FsiDirectoryItem root = new FsiDirectoryItem();

		public FsiFileSystems FileSystemsToCreate { get; set; }
		public string VolumeName { get; set; }
		public object[] MultisessionInterfaces { get; set; }

		public IFsiDirectoryItem Root
		{
			get { return root; }
		}

		/// <summary>
		/// Every disc of the stand-in takes ISO9660 with Joliet names.
		/// </summary>
		public void ChooseImageDefaults(IDiscRecorder2 discRecorder)
		{
			FileSystemsToCreate = FsiFileSystems.FsiFileSystemISO9660 | FsiFileSystems.FsiFileSystemJoliet;
		}

		/// <summary>
		/// Takes the files of the disc's last session into the image.
		/// </summary>
		public void ImportFileSystem()
		{
			foreach (string disc in MultisessionInterfaces)
				root.AddTree(disc, false);
		}

		public FileSystemImageResult CreateResultImage()
		{
			var image = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite,
				FileShare.None, 4096, FileOptions.DeleteOnClose);
			var writer = new BinaryWriter(image, Encoding.UTF8);
			writer.Write(Signature);
			var buffer = new byte[81920];
			IntPtr read = Marshal.AllocHGlobal(sizeof(int));
			try
			{
				foreach (var file in root.Files)
				{
					writer.Write(file.Key);
					int count;
					do
					{
						file.Value.Read(buffer, buffer.Length, read);
						count = Marshal.ReadInt32(read);
						writer.Write(count);
						writer.Write(buffer, 0, count);
					}
					while (count > 0);
					var disposable = file.Value as IDisposable;
					if (disposable != null)
						disposable.Dispose();
				}
			}
			finally
			{
				Marshal.FreeHGlobal(read);
			}
			writer.Write("");
			writer.Flush();
			image.Position = 0;
			return new FileSystemImageResult { ImageStream = new ManagedIStream(image) };
		}
	}

	public class MsftFileSystemImageClass : MsftFileSystemImage
	{
	}

	public class FileSystemImageResult
	{
		public IStream ImageStream { get; internal set; }
	}

	public interface IFsiDirectoryItem
	{
		void AddFile(string path, IStream fileData);
		void AddTree(string sourceDirectory, bool includeBaseDirectory);
	}

	/// <summary>
	/// The image's files by path. Disc names ignore case, and a file added again replaces the
	/// earlier one.
	/// </summary>
	internal class FsiDirectoryItem : IFsiDirectoryItem
	{
		internal readonly SortedDictionary<string, IStream> Files =
			new SortedDictionary<string, IStream>(StringComparer.OrdinalIgnoreCase);

		public void AddFile(string path, IStream fileData)
		{
			Files[path.Replace('\\', '/')] = fileData;
		}

		public void AddTree(string sourceDirectory, bool includeBaseDirectory)
		{
			string directory = Path.GetFullPath(sourceDirectory).TrimEnd(Path.DirectorySeparatorChar);
			string prefix = includeBaseDirectory ? Path.GetFileName(directory) + "/" : "";
			foreach (string file in Directory.GetFiles(directory, "*", SearchOption.AllDirectories))
				AddFile(prefix + file.Substring(directory.Length + 1), new ManagedIStream(File.OpenRead(file)));
		}
	}

	/// <summary>
	/// A COM stream read from a .NET stream: the data of a file or an image.
	/// </summary>
	internal class ManagedIStream : IStream, IDisposable
	{
		internal readonly Stream Stream;

		internal ManagedIStream(Stream stream)
		{
			Stream = stream;
		}

		public void Read(byte[] pv, int cb, IntPtr pcbRead)
		{
			int read = Stream.Read(pv, 0, cb);
			if (pcbRead != IntPtr.Zero)
				Marshal.WriteInt32(pcbRead, read);
		}

		public void Dispose()
		{
			Stream.Dispose();
		}

		public void Write(byte[] pv, int cb, IntPtr pcbWritten) { throw new NotSupportedException(); }
		public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition) { throw new NotSupportedException(); }
		public void SetSize(long libNewSize) { throw new NotSupportedException(); }
		public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new NotSupportedException(); }
		public void Commit(int grfCommitFlags) { throw new NotSupportedException(); }
		public void Revert() { throw new NotSupportedException(); }
		public void LockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
		public void UnlockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
		public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag) { throw new NotSupportedException(); }
		public void Clone(out IStream ppstm) { throw new NotSupportedException(); }
	}

	/// <summary>
	/// The stand-in machine ($DH_MACHINE): its recorders and their discs.
	/// </summary>
	internal static class Machine
	{
		internal static List<string> RecorderIds()
		{
			string machine = Environment.GetEnvironmentVariable("DH_MACHINE");
			if (machine == null || !File.Exists(Path.Combine(machine, "recorders.xml")))
				return new List<string>();
			return XDocument.Load(Path.Combine(machine, "recorders.xml")).Root.Elements("recorder")
				.Select(recorder => (string)recorder.Attribute("id")).ToList();
		}

		internal static string DiscFolder(string recorderId)
		{
			return Path.Combine(Environment.GetEnvironmentVariable("DH_MACHINE"), "disc", recorderId);
		}
	}
}
