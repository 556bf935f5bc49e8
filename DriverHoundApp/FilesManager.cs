using System;
using System.Collections.Generic;
using System.IO;
using Cytebex.DriverHound.CommonEntities;
using Cytebex.DriverHound.DataHolder;
using Cytebex.Utils.UILib;

namespace DriverHoundApp
{
	/// <summary>
	/// Opens a driver backup (.dhb), a driver index (.dhi) or a Windows package (.dhu) named on the
	/// command line: the page that handles it is shown with the file already chosen.
	/// </summary>
	public class FilesManager
	{
		/// <summary>
		/// Takes the first existing file with one of those extensions; the program's own path,
		/// switches and other files are passed over. Returns whether a page was shown.
		/// </summary>
		public bool Open(IList<string> args)
		{
			if (args == null)
				return false;

			foreach (string arg in args)
			{
				if (!File.Exists(arg))
					continue;

				switch (Path.GetExtension(arg).ToLowerInvariant())
				{
					case ".dhb":
						DataHolder.BackupType = BackupType.File;
						DataHolder.BackupSelectedFile = arg;
						UIManager.Instance.UIRedirect("restore_SelectRestore");
						return true;
					case ".dhi":
						DataHolder.OpenIndexSelectedFile = arg;
						UIManager.Instance.UIRedirect("restore_OpenIndex");
						return true;
					case ".dhu":
						DataHolder.ImportSelectedFile = arg;
						UIManager.Instance.UIRedirect("restore_OpenPackage");
						return true;
				}
			}
			return false;
		}
	}
}
