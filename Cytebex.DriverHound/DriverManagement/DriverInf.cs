/*
 * Reads an INF file into sections, directives and plain string lines, then works out which local
 * files a driver package needs and where each one sits on this machine. Parse opens the file
 * through the native wrapper, builds the section tree, and records the catalog names from the
 * Version section and the INF files named by Include. GetDriverFiles walks that tree: it maps
 * source files to disk folders, collects files from CopyFiles and ServiceBinary directives,
 * resolves destinations through DestinationDirs and dirid expansion, and searches Windows folders
 * for each file, the INF and its catalogs. The result maps a package-relative name to an absolute
 * local path.
 */
namespace Cytebex.DriverHound.DriverManagement
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Text;
	using System.Runtime.InteropServices;

	using CommonUtils;
	using CommonUtils.SystemUtils;

	using Cytebex.DriverHound.DriverManagement.InfNativeWrapper;
	using Cytebex.DriverHound.DriverStore;
	using System.Linq;

	/// <summary>
	/// Provides infrormation about drivers references.
	/// </summary>
	public class DriverInf
	{
		#region SHGetFolderPath

		/// <summary>
		/// Native shell call used by ExpandDirid; it returns 0 on success and writes the folder
		/// path into the caller's buffer.
		/// </summary>
		[DllImport("shell32.dll")]
		private static extern int SHGetFolderPath(IntPtr hwndOwner, int nFolder, IntPtr hToken, uint dwFlags, [Out] StringBuilder pszPath);

		#endregion

		/// <summary>
		/// Occurs when file processing queued.
		/// </summary>
		public static event EventHandler<FileProcessingEventArgs> FileProcessing;

		/// <summary>
		/// Sections contained in the INF file.
		/// </summary>
		public List<DriverInfSection> Sections = new List<DriverInfSection>();
		/// <summary>
		/// Files need to be loaded.
		/// </summary>
		public Dictionary<string, string> Catalogs = new Dictionary<string, string>();
		/// <summary>
		/// Set by Parse from Include directives; duplicates and values not ending in ".inf" are
		/// left out.
		/// </summary>
		public IEnumerable<string> NestedInfFiles = new List<string>();
		/// <summary>
		/// Path of the parsed INF; GetDriverFiles uses it as the fallback INF and to name the
		/// catalog it searches for.
		/// </summary>
		public string InfPath = string.Empty;

		/// <summary>
		/// Finds all files and returns their UNC paths referenced from an INF file.
		/// </summary>
		/// <returns>The list of the referenced files.</returns>
		public Dictionary<string, string> GetDriverFiles(Driver driver)
		{
			List<DriverFile> filesCopyList = new List<DriverFile>();

			// Finding directives.
			IEnumerable<CopyFileDriverInfDirective> copyFilesList = FindAllCopyFilesDirectives();
			IEnumerable<ServiceBinaryDriverInfDirective> serviceBinaryList = FindAllServiceBinaryDirectives();

			List<DriverInfSection> sourceDisksNamesSections = FindAllSourceDisksNamesSections();
			List<DriverInfSection> sourceDisksFilesSections = FindAllSourceDisksFilesSections();

			var sourceNamesDirectives = new Dictionary<string, string>();
			var sourceDirectives = new Dictionary<string, string>();

			// Lowercased so it can be matched against decorated section names such as
			// "SourceDisksFiles.x86" when GetArchitecture yields "x86".
			string architecture = CommonUtils.SystemUtils.ComputerInfo.GetArchitecture().ToLower();

			//Parsing SourceDisksFiles
			foreach (var sec in sourceDisksFilesSections)
			{
				// Only undecorated sections and those whose name contains the architecture are
				// used: with "x86", "SourceDisksFiles" and "SourceDisksFiles.x86" qualify, but
				// "SourceDisksFiles.ia64" does not.
				if (!sec.Name.Contains(".") || sec.Name.Contains(architecture))
				{
					foreach (var dir in sec.Directives)
					{
						// Keys are lowercased file names; once a name has a folder in
						// sourceDirectives, later entries for it are ignored.
						var key = dir.DirectiveName.ToLower();
						if (dir.DirectiveValues.Count > 0 && !sourceDirectives.ContainsKey(key))
						{
							// A non-empty second value gives the subfolder at once, so "b.sys =
							// 1,x64" stores "x64\" for b.sys. Otherwise only the disk id is kept,
							// so "a.sys = 1" stores "1", which is resolved against
							// SourceDisksNames below.
							if (dir.DirectiveValues.Count > 1)
							{
								if (!string.IsNullOrEmpty(dir.DirectiveValues[1]))
								{
									sourceDirectives[key] = dir.DirectiveValues[1] + "\\";
								}
								else
								{
									sourceNamesDirectives[key] = dir.DirectiveValues[0];
								}
							}
							else
							{
								sourceNamesDirectives[key] = dir.DirectiveValues[0];
							}
						}
					}
				}
			}

			// Parsing the sections.
			foreach (var sec in sourceDisksNamesSections)
			{
				if (!sec.Name.Contains(".") || sec.Name.Contains(architecture))
				{
					// Each directive here is named by a disk id, and every file recorded with that
					// id gets the disk's folder.
					foreach (var dir in sec.Directives)
					{
						// The keys are copied into an array, so the loop walks a fixed snapshot
						// while sourceDirectives is written.
						var keys = new string[sourceNamesDirectives.Keys.Count];
						sourceNamesDirectives.Keys.CopyTo(keys, 0);
						foreach (var sourceNamesKey in keys)
						{
							if (sourceNamesDirectives[sourceNamesKey] == dir.DirectiveName)
							{
								// With more than two values the last one is the disk's folder,
								// with a backslash appended: "1 = Disk,,,drv" gives values Disk,
								// "", "", drv and stores "drv\". Shorter entries map to an empty
								// folder.
								if (dir.DirectiveValues.Count > 2)
								{
									var path = dir.DirectiveValues[dir.DirectiveValues.Count - 1];
									sourceDirectives[sourceNamesKey] = path;
									if (!string.IsNullOrEmpty(path) && !path.EndsWith("\\"))
									{
										sourceDirectives[sourceNamesKey] += "\\";
									}
								}
								else
								{
									sourceDirectives[sourceNamesKey] = string.Empty;
								}
							}
						}
					}
				}
			}

			// Process the copy files directives.
			foreach (var cfdir in copyFilesList)
			{
				List<DriverInfSection> copyFilesSections = cfdir.GetReferencedSectionsNames();

				foreach (var sec in copyFilesSections)
				{
					var sectionFiles = new List<DriverFile>();
					foreach (var item in sec.Strings)
					{
						var file = new DriverFile();
						// The destination folder comes from the DestinationDirs entry for this
						// section, or else from DefaultDestDir, and is null when neither exists.
						file.DestinationPath = GetOriginalPath(sec.Name);
						if (item.Fields.Length > 0)
						{
							file.DestinationFileName = item.Fields[0].ToLower();
						}
						if (item.Fields.Length > 1)
						{
							file.SourceFileName = item.Fields[1];
						}
						file.SourcePath = GetSourcePath(file.SourceFileName != "" ? file.SourceFileName : file.DestinationFileName);
						sectionFiles.Add(file); 
					}
					filesCopyList.AddRange(sectionFiles);
				}

				// Files named directly by the directive rather than through a section go to the
				// DefaultDestDir folder.
				List<string> copyFilesArray = cfdir.GetReferencedFiles();
				foreach (string sourceFileName in copyFilesArray)
				{
					filesCopyList.Add(new DriverFile { DestinationFileName = sourceFileName, DestinationPath = GetDefaultDestinationPath() });
				}
			}

			// Process the service directives.
			foreach (var sbdir in serviceBinaryList)
			{
				// The ServiceBinary value holds a full path, which is split into a lowercased file
				// name and its folder.
				filesCopyList.Add(new DriverFile { DestinationFileName = Path.GetFileName(sbdir.DirectiveValues[0]).ToLower(), DestinationPath = Path.GetDirectoryName(sbdir.DirectiveValues[0]) });
			}

			// Removing duplicates.
			filesCopyList = RemoveDuplicates(filesCopyList);

			// Path determination.
			{

				var fromToFilesList = new Dictionary<string, string>();

				foreach (var file in filesCopyList)
				{
					// Listeners hear about each file before its lookup, including files that are
					// never found.
					OnFileProcessing(file);

					var sourceFileName = file.SourceFileName != "" ? file.SourceFileName : file.DestinationFileName;

					if (sourceDirectives.ContainsKey(sourceFileName))
					{ 
						file.SourceDiskDir = sourceDirectives[sourceFileName];
                        // A backslash is appended only when the value contains none; values set by
                        // the two parsing loops above already end in one.
                        if (!string.IsNullOrEmpty(file.SourceDiskDir) && !file.SourceDiskDir.Contains("\\"))
                            file.SourceDiskDir = file.SourceDiskDir + "\\";
					}

					if (!string.IsNullOrEmpty(file.DestinationPath))
					{
                        // Generate destination file path.
                        string path = Path.Combine(file.DestinationPath, file.DestinationFileName);
						// When the file is already at its install location, that copy is used and
						// the search below is skipped. The key is the source name under its disk
						// folder, for example "x64\b.sys", and an existing key keeps its first
						// mapping.
						if (FileExist(path))
						{
							sourceFileName = Path.Combine(file.SourceDiskDir, sourceFileName);
							if (fromToFilesList.ContainsKey(sourceFileName))
								continue;
							fromToFilesList.Add(sourceFileName, path);
							continue;
						}
					}

					List<string> archivesList = new List<string>();
					
					// Searches the DriverStore under the system folder, then system drivers, then
					// the whole Windows folder; each search runs only if the earlier ones found
					// nothing, and the first hit is used.
					String driversFolder = SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.System) + "\\DriverStore";
					// Search the DriverStore.
					SearchUtil.DirSearch(archivesList, driversFolder, sourceFileName);
					if (archivesList.Count == 0)
					{
						driversFolder = SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.System) + "\\drivers";
						// Search the drivers folder.
						SearchUtil.DirSearch(archivesList, driversFolder, sourceFileName);
						if (archivesList.Count == 0)
						{
							SearchUtil.DirSearch(archivesList, SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.Windows), sourceFileName);
						}
					}

					if (archivesList.Count > 0)
					{
						string filepath = archivesList[0];
						if (FileExist(filepath))
						{
							string sourcePath = Path.Combine(file.SourceDiskDir, Path.GetFileName(filepath));
							if (!fromToFilesList.ContainsKey(sourcePath))
								fromToFilesList.Add(sourcePath, filepath);
						}
					}
				}
				// Path to the driver in the DriverStore.

				string originalInfFilePath = string.Empty;
				string catalogPath = string.Empty;

				string componentManifestPath = string.Empty;

				// The INF is taken from the driver's DriverStore folder when that is known, else
				// from the Windows inf folder; component.man is looked for only in the DriverStore
				// folder.
				if (!string.IsNullOrEmpty(driver.DriverStorePath) && !string.IsNullOrEmpty(driver.OriginalInfName))
				{

					originalInfFilePath = driver.DriverStorePath + "\\" + driver.OriginalInfName;
					componentManifestPath = driver.DriverStorePath + "\\" + "component.man";
				}
				else if (!string.IsNullOrEmpty(driver.OriginalInfName))
				{
					originalInfFilePath = SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.Windows) + "\\inf\\" + driver.OriginalInfName;
				}
				// If that INF is absent, the parsed INF at InfPath is used instead and replaces
				// any entry already stored under its file name.
				if (File.Exists(originalInfFilePath))
				{
					if (!fromToFilesList.ContainsKey(driver.OriginalInfName))
						fromToFilesList.Add(driver.OriginalInfName, originalInfFilePath);
				}
				else if (!string.IsNullOrEmpty(InfPath))
				{
					var infFileName = Path.GetFileName(InfPath);
					if (FileExist(InfPath))
					{
						if (fromToFilesList.ContainsKey(infFileName))
							fromToFilesList.Remove(infFileName);

						fromToFilesList.Add(infFileName, InfPath);
					}
				}

				// Choose platform specific catalog.
				string catalogFile = string.Empty;
				// A single catalog is taken whatever its directive name; with several, the
				// platform-specific one is chosen.
				if (Catalogs.Count == 1)
				{
					foreach (var catalog in Catalogs)
					{
						catalogFile = catalog.Value;
						break;
					}
				}
				else if (Catalogs.Count > 1)
				{
					catalogFile = GetPlatformCatalog();
				}

				// Without a DriverStore folder catalogPath stays empty, File.Exists returns false
				// and the folder search below runs.
				if (!string.IsNullOrEmpty(driver.DriverStorePath))
					catalogPath = driver.DriverStorePath + "\\" + catalogFile;

				// Find *.cat file in these places:
				// 1) neer the driver in the DriverStore (if exist).
				// 2) in the catroot and catroot2 folders.
				// 3) in the windows dir.
				string catalogFileName = Path.GetFileNameWithoutExtension(InfPath) + ".cat";
				// The catalog searched for is named after InfPath ("oem12.inf" gives "oem12.cat"),
				// but a found file is stored under the catalogFile key chosen above.
				String catFolderPath = SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.System) + "\\catroot\\";
				String catFolder2Path = SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.System) + "\\catroot2\\";
				{
					// These Add calls have no ContainsKey guard, so a key already in the map
					// raises ArgumentException.
					if (File.Exists(catalogPath))
					{
						fromToFilesList.Add(Path.GetFileName(catalogPath), catalogPath);
					}
					else
					{
						List<string> catalogFilesList = new List<string>();
						SearchUtil.DirSearch(catalogFilesList, catFolderPath, catalogFileName);
						if (catalogFilesList.Count > 0)
						{
							fromToFilesList.Add(catalogFile, catalogFilesList[0]);
						}
						else
						{
							SearchUtil.DirSearch(catalogFilesList, catFolder2Path, catalogFileName);
							if (catalogFilesList.Count > 0)
							{
								fromToFilesList.Add(catalogFile, catalogFilesList[0]);
							}
							else
							{
								SearchUtil.DirSearch(catalogFilesList, SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.Windows), catalogFileName);
								if (catalogFilesList.Count > 0)
								{
									fromToFilesList.Add(catalogFile, catalogFilesList[0]);
								}
							}
						}
					}

					if (File.Exists(componentManifestPath))
						fromToFilesList.Add(Path.GetFileName(componentManifestPath), componentManifestPath);

					// Every catalog other than the chosen one is searched for by its own file name
					// in the Windows folder and added when found.
					foreach (var catalog in Catalogs)
					{
						if (catalog.Value != catalogFile)
						{
							var copyList = new List<string>();
							SearchUtil.DirSearch(copyList, SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.Windows), catalog.Value);
							if (copyList.Count > 0)
							{
								fromToFilesList.Add(catalog.Value, copyList[0]);
							}
						}
					}

					return fromToFilesList;
				}
			}
		}

		/// <summary>
		/// Matching ignores case. On "x86" a key ending in "x86" or "nt" matches, so
		/// "CatalogFile.NT" counts; on other platforms the key must end in the architecture string.
		/// The first match in dictionary order wins. If none matches, the undecorated "CatalogFile"
		/// entry is used, or "" when there is none. With "amd64" and keys CatalogFile.NTx86 and
		/// CatalogFile.NTamd64, the second key's file is returned.
		/// </summary>
		string GetPlatformCatalog()
		{
			string architecture = CommonUtils.SystemUtils.ComputerInfo.GetArchitecture();

			foreach (var plat in Catalogs)
			{
				if (architecture.Equals("x86", StringComparison.InvariantCultureIgnoreCase))
				{
					if (plat.Key.EndsWith(architecture, StringComparison.InvariantCultureIgnoreCase) || plat.Key.EndsWith("nt", StringComparison.InvariantCultureIgnoreCase))
					{
						return plat.Value;
					}
				}
				else
				{
					if (plat.Key.EndsWith(architecture, StringComparison.InvariantCultureIgnoreCase))
					{
						return plat.Value;
					}
				}
			}

			foreach (var plat in Catalogs)
			{
				if (plat.Key.Equals("CatalogFile", StringComparison.InvariantCultureIgnoreCase))
				{
					return plat.Value;
				}
			}

			return "";
		}

		String GetSourcePath(String fileName)
		{
			return "";
		}

		/// <summary>
		/// The prefix match ignores case, so decorated sections such as SourceDisksFiles.amd64 are
		/// included.
		/// </summary>
		List<DriverInfSection> FindAllSourceDisksFilesSections()
		{
			return Sections.FindAll(s => s.Name.StartsWith("SourceDisksFiles", StringComparison.InvariantCultureIgnoreCase));
		}

		List<DriverInfSection> FindAllSourceDisksNamesSections()
		{
			return Sections.FindAll(s => s.Name.StartsWith("SourceDisksNames", StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// On OS major version 5, a missing file whose path contains "Driver Cache" is first
		/// extracted with expand.exe from each .cab in Windows\Driver Cache\i386 into the file's
		/// folder, before the final check.
		/// </summary>
		private static bool FileExist(string path)
		{
			if (CommonUtils.SystemUtils.OSVersion.MajorVersion == 5)
			{
				if (File.Exists(path))
				{
					return true;
				}
				else
				{
					if (path.Contains("Driver Cache"))
					{
						String folderDriversPath = 
							SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.Windows) + "\\Driver Cache\\i386\\";

						// Every cab is tried in turn, one process at a time, even after the file
						// appears; exit codes are not read, and only the final File.Exists
						// decides.
						String[] cabs = Directory.GetFiles(folderDriversPath, "*.cab");
						foreach (String cab in cabs)
						{
							Process cabinetProc = new Process
							{
								StartInfo = new ProcessStartInfo("expand.exe") {Arguments = "\"" + cab + "\" \"" + Path.GetDirectoryName(path) + "\" -f:" + Path.GetFileName(path)}
							};
							cabinetProc.Start();
							cabinetProc.WaitForExit();
						}
					}
				}
			}
			
			return File.Exists(path);
		}

		/// <summary>
		/// Returns the DefaultDestDir folder from DestinationDirs, or null when the section or the
		/// entry is missing.
		/// </summary>
		string GetDefaultDestinationPath()
		{
			var destinationDirsSec = Sections.Find(s => s.Name.Equals("DestinationDirs".ToLower()));
			if (destinationDirsSec != null)
			{
				var defaultDestDir = destinationDirsSec.Directives.Find(d => d.DirectiveName.Equals("DefaultDestDir"));
				if (defaultDestDir != null)
				{
					return BuildDestinationDirectivePath(defaultDestDir);
				}
			}
			return null;
		}

		/// <summary>
		/// Uses the DestinationDirs entry named after the section, compared without case, else
		/// DefaultDestDir, else null.
		/// </summary>
		string GetOriginalPath(String sectionName)
		{
            string destDir = null;

            var destinationDirsSec = Sections.Find(s => s.Name.Equals("DestinationDirs", StringComparison.InvariantCultureIgnoreCase));
			if (destinationDirsSec != null)
			{
				var secDir = destinationDirsSec.Directives.Find(d => d.DirectiveName.Equals(sectionName, StringComparison.InvariantCultureIgnoreCase));
				if (secDir != null)
				{
					return BuildDestinationDirectivePath(secDir);
				}
				else
				{
					secDir = destinationDirsSec.Directives.Find(d => d.DirectiveName.Equals("DefaultDestDir"));
					if (secDir != null)
					{
						return BuildDestinationDirectivePath(secDir);
					}
				}
			}

            return destDir;
		}

		/// <summary>
		/// A numeric first value is expanded by ExpandDirid, later values are appended as they are
		/// with no separator, and a backslash ends the result. For "Sec = 11,sub" this gives the
		/// system folder, a backslash, "sub" and a final backslash. A non-numeric first value, or a
		/// dirid that expands to null, adds nothing.
		/// </summary>
		static string BuildDestinationDirectivePath(DriverInfDirective dir)
		{
			string path = "";
			var values = dir.DirectiveValues;
			if (values.Count > 0)
			{
				var dirid = values[0];
				var parsedDirid = -1;
				if (int.TryParse(dirid, out parsedDirid))
				{
					path += ExpandDirid(parsedDirid);
				}
				if (values.Count > 1)
				{
					for (int i = 1; i < values.Count; i++)
					{
						path += values[i];
					}
				}
			}
			return path + "\\";
		}

		/// <summary>
		/// Returns real path from the short alias.
		/// </summary>
		static string ExpandDirid(int dirid)
		{
			// Ids in this range are passed straight to SHGetFolderPath with a 260-character
			// buffer; if that call fails, the switch below is tried.
			if (dirid >= 16384 && dirid <= 32767)
			{
				var sb = new StringBuilder(260);
				if (SHGetFolderPath(IntPtr.Zero, dirid, IntPtr.Zero, 0, sb) == 0)
				{
					return sb.ToString() + "\\";
				}
			}

			// Listed ids map to fixed folders under Windows, System or the user profile; -1 and 1
			// give an empty prefix, while 26 to 29 and any unlisted id return null.
			switch (dirid)
			{
				case -1:
				case 1:
					return "";
				case 10:
					return SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.Windows) + "\\";//WinDir
				case 11:
					return SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.System) + "\\";//System32
				case 12:
					return SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.System) + "\\drivers\\";//System32\Drivers
				case 17:
					return SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.Windows) + "\\INF"; // INF
				case 18:
					return SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.Windows) + "\\help\\"; // Help
				case 20:
					return SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.Windows) + "\\fonts\\"; // Font
				case 21:
					return SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.System) + "\\viewers\\";//System32\Viewers
				case 23:
					return SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.System) + "\\spool\\drivers\\color\\";//System32\spool\drivers\color
				case 24:
				// Boot drive of the target server (for SPECIFIC LIST and SERVER LIST clients only. (System Directory | 3 ==System.IO.Path.GetPathRoot(SystemDir))
				case 30:
				// Windows installation drive of the target server (for SPECIFIC LIST and SERVER LIST clients only. (System Directory | 30 == System.IO.Path.GetPathRoot(SystemDir))
				case 54:
					// "Boot drive of the computer installing the network printer on the target server. (for SPECIFIC LIST and SERVER LIST only. (System Directory | 54 == System.IO.Path.GetPathRoot(SystemDir))
					return Path.GetPathRoot(SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.Windows));
				case 25:
					return SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.System) + "\\IME\\shared\\"; // Shared IME files
				case 26:
				case 27:
				case 28:
				case 29:
					break;
				case 50:
					return SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.Windows) + "\\system\\";//system
				case 51:
					return SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.System) + "\\spool\\";//System\spool
				case 52:
					return SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.System) + "\\spool\\drivers\\";//spool\drivers
				case 53:
					return SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.UserProfile) + "\\";//UserProfile
				case 55:
					// The W32X86 folder is chosen only when GetArchitecture returns exactly "X86",
					// compared with case; any other value selects x64.
					return SystemFolders.GetSpecialFolder(System.Environment.SpecialFolder.System) + 
                        (CommonUtils.SystemUtils.ComputerInfo.GetArchitecture().Equals("X86")? "\\spool\\PRTPROCS\\W32X86\\" :"\\spool\\PRTPROCS\\x64\\");
			}

			return null;
		}

		/// <summary>
		/// Each file is checked through List.Contains against every file kept so far, so the cost
		/// grows with the square of the count.
		/// </summary>
		static List<DriverFile> RemoveDuplicates(IEnumerable<DriverFile> fileList)
		{
			var source = new List<DriverFile>();
			foreach (var file in fileList)
			{
				if (!source.Contains(file))
					source.Add(file);
			}
			return source;
		}

		/// <summary>
		/// Walks every section's directives in order; the exact type check leaves out subclasses,
		/// and ServiceBinary directives are gathered the same way below.
		/// </summary>
		IEnumerable<CopyFileDriverInfDirective> FindAllCopyFilesDirectives()
		{
			var copyFilesList = new List<CopyFileDriverInfDirective>();
			foreach (var sec in Sections)
			{
				foreach (var dir in sec.Directives)
				{
					if (dir.GetType() == typeof(CopyFileDriverInfDirective))
					{
						copyFilesList.Add((CopyFileDriverInfDirective)dir);
					}
				}
			}
			return copyFilesList;
		}

		IEnumerable<ServiceBinaryDriverInfDirective> FindAllServiceBinaryDirectives()
		{
			var serviceBinaryList = new List<ServiceBinaryDriverInfDirective>();
			foreach (var sec in Sections)
			{
				foreach (var dir in sec.Directives)
				{
					if (dir.GetType() == typeof(ServiceBinaryDriverInfDirective))
					{
						serviceBinaryList.Add((ServiceBinaryDriverInfDirective)dir);
					}
				}
			}
			return serviceBinaryList;
		}

		/// <summary>
		/// Gets all paths to INF files referenced from another INF files via "Include" directive.
		/// </summary>
		/// <param name="sections">The INF sections needs to be parsed.</param>
		/// <returns>The INF files references list.</returns>
		static IEnumerable<string> FindAllIncludes(IEnumerable<DriverInfSection> sections)
		{
			// Values of all directives named include, in any case, are gathered first. Empty
			// values and those not ending in lowercase ".inf" are then dropped, and repeats are
			// kept once in first-seen order, so "Include = machine.inf, usb.inf" yields both
			// names.
			var list = new List<string>();

			foreach (var sec in sections)
			{
				foreach (var dir in sec.Directives)
				{
					if (dir.DirectiveName.ToLower() == "include")
					{
						list.AddRange(dir.DirectiveValues);
					}
				}
			}

			var infFileReferences = new List<string>();

			foreach (var path in list)
			{
				if (!string.IsNullOrEmpty(path) && path.EndsWith(".inf") && !infFileReferences.Contains(path))
					infFileReferences.Add(path);
			}
			return infFileReferences;
		}

		/// <summary>
		/// Parses an INF file.
		/// </summary>
		/// <param name="infFile">The path to the INF file to parse.</param>
		public static DriverInf Parse(string infFile)
		{
			// InfPath is set first, so GetDriverFiles can fall back to this file and name its
			// catalog after it.
			var drvInf = new DriverInf{InfPath = infFile};
			using (var infFileWrapper = new Cytebex.DriverHound.DriverManagement.InfNativeWrapper.InfFile(infFile))
			{
				// Any result other than NoError throws an Exception with the path and error code;
				// the using block disposes the wrapper either way.
				var openError = infFileWrapper.Open();
				if (openError == InfErrors.NoError)
				{
					var sections = new List<object>();
					// Section names are enumerated by index from 0 until the wrapper reports an
					// error.
					uint index = 0;
					string section = "";
					while (infFileWrapper.EnumSection(index, out section) == InfErrors.NoError)
					{
						sections.Add(section);
						++index;
					}

					foreach (string sect in sections)
					{
						// A section with no lines gives null here and is left out of Sections.
						var iLine = infFileWrapper.FindFirstLine(sect);
						if (iLine != null)
						{
							var iSection = new DriverInfSection(drvInf) { Name = sect };
							do
							{
								string directive = iLine.GetString(0);
								// A line counts as a "key = values" directive only when field 0 is
								// non-null and differs from field 1; all other lines become plain
								// string entries.
								bool isStringDirective = directive != null && iLine.GetString(0) != iLine.GetString(1);
								int fieldCount = iLine.GetFieldCount();
								if (isStringDirective) 
								{

									DriverInfDirective iDirective;
									// The name, compared without case, picks the subclass that the
									// CopyFiles and ServiceBinary searches later find by exact
									// type.
									if (directive.Equals("ServiceBinary", StringComparison.InvariantCultureIgnoreCase))
										iDirective = new ServiceBinaryDriverInfDirective(drvInf);
									else if (directive.Equals("CopyFiles", StringComparison.InvariantCultureIgnoreCase))
										iDirective = new CopyFileDriverInfDirective(drvInf);
									else
										iDirective = new DriverInfDirective(drvInf);

									iDirective.DirectiveName = directive;

									for (int i = 1; i <= fieldCount; i ++)
									{
										iDirective.DirectiveValues.Add(iLine.GetString(i));
									}
									iSection.Directives.Add(iDirective);
								}
								else
								{
									// Fields are shifted down by one, so Fields[0] holds field 1;
									// this is the order GetDriverFiles reads as destination and
									// then source.
									var iString = new DriverInfString(fieldCount);

									for (int i = 1; i <= fieldCount; i ++)
									{
										iString.Fields[i-1] = iLine.GetString(i);
									}
									iSection.Strings.Add(iString);
								}
							} while (iLine.FindNextLine() == InfErrors.NoError);
							drvInf.Sections.Add(iSection);
						}
					}
				}
				else
				{
					throw new Exception(string.Format("Can not open INF file '{0}'.\nError {1}", infFile, openError));
				}

			}

			// Find catalog references.
			// An INF without a Version section names no catalog.
			var versionSection = drvInf.Sections.Find(s => s.Name.Equals("version", StringComparison.InvariantCultureIgnoreCase));
			// Each Version directive whose name starts with CatalogFile, decorated or not, is
			// recorded by name with its first value; a repeated name makes Dictionary.Add throw.
			var catalogFileDirs = versionSection == null ? new List<DriverInfDirective>() : versionSection.Directives.FindAll(d => d.DirectiveName.StartsWith("CatalogFile", StringComparison.InvariantCultureIgnoreCase));
			foreach (var dir in catalogFileDirs)
			{
				drvInf.Catalogs.Add(dir.DirectiveName, dir.DirectiveValues[0]);
			}

			drvInf.NestedInfFiles = FindAllIncludes(drvInf.Sections);

			return drvInf;
		}

		/// <summary>
		/// Raises the event Processing file event.
		/// </summary>
		/// <param name="file"></param>
		private void OnFileProcessing(DriverFile file)
		{
			// The static event is copied to a local, so the null check and the call use the same
			// delegate; the sender is this DriverInf.
			var handler = FileProcessing;
			if (handler != null)
			{
				handler(this, new FileProcessingEventArgs {File = file});
			}
		}
	}
}
