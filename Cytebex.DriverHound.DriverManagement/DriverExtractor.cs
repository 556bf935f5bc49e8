/*
 * Turns an INF file name into a list of candidate driver file paths and copies the ones that exist
 * into a target folder. FindDriversFiles reads the INF from the Windows inf folder and splits it
 * into sections keyed by lowercase name. If a DestinationDirs section is present, it resolves each
 * destination directory through GetPath, using the Strings section for substitutions. It then
 * pairs each directory with file entries from the matching section, and adds the .inf, .pnf, a
 * catalog match and SourceDisksFiles entries. Without DestinationDirs, FindFilesOnly scans the
 * text for .sys/.dll names. ExtractDriversFiles copies the candidates that exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using CommonUtils;
using Cytebex.Utils.Log;

namespace Cytebex.DriverHound.DriverManagement
{
	/// <summary>
	/// Numeric directory ids that GetPath matches exactly, after trimming, to map a DestinationDirs
	/// entry to a real folder.
	/// </summary>
	internal class InfDirectories
	{
		public const string Windows = "10";
		public const string System = "11";
		public const string Drivers = "12";
		public const string ProgramFiles = "16422";
	}

	/// <summary>
	/// Section names are lowercased before lookup, because the section dictionary built in
	/// FindDriversFiles stores its keys in lowercase.
	/// </summary>
	internal class InfSections
	{
		public const string Version = "Version";
		public const string DestinationDirs = "DestinationDirs";
		public const string Strings = "Strings";
		public const string DefaultDestDir = "DefaultDestDir";
		public const string SourceDisksFiles = "SourceDisksFiles";
	}

	public class DriverExtractor : IDriverExtractor
	{
		private static readonly DriverExtractor instance = new DriverExtractor();

		private DriverExtractor()
		{
		}

		public static DriverExtractor Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Copies flat by file name with overwrite, so two candidates with the same name in
		/// different folders leave only the later one; folderToExtract must already exist.
		/// </summary>
		public void ExtractDriversFiles(string pathToInfFile, string folderToExtract)
		{
			Logger.LogEvent("DriverExtractor.ExtractDriversFiles", "inf: " + pathToInfFile  + "path: " + folderToExtract, Priority.Low);
			var driverFilesPath = FindDriversFiles(pathToInfFile);
			string name;
			foreach (var filePath in driverFilesPath)
				if (File.Exists(filePath))
				{
					name = Path.GetFileName(filePath);
					File.Copy(filePath, Path.Combine(folderToExtract, name), true);
				}
		}

		/// <summary>
		/// Pairs the two lists by index; a count mismatch throws before any file is copied.
		/// </summary>
		public void ExtractDriversFiles(List<string> pathToInfFile, List<string> folderToExtract)
		{
			if (pathToInfFile.Count != folderToExtract.Count)
				throw new ArgumentException();
			for (int i = 0; i < pathToInfFile.Count; i++)
				ExtractDriversFiles(pathToInfFile[i], folderToExtract[i]);
		}

		/// <summary>
		/// Returns candidate paths, not verified ones; callers check existence. A name that does
		/// not exist in the Windows inf folder yields an empty list.
		/// </summary>
		public List<string> FindDriversFiles(string infFullName)
		{
			var result = new List<string>();
			var content = new Dictionary<string, string>();

			string currentdir = Path.Combine(CommonUtils.SystemFolders.GetSpecialFolder(Environment.SpecialFolder.Windows), "inf"); //infFullName is only filename without path.
			// Path.Combine returns the second argument unchanged when it is rooted, so a full path
			// also works here.
			infFullName = Path.Combine(currentdir, infFullName);
			if (!File.Exists(infFullName))
				return new List<string>();
			string s;
			using (StreamReader sr = File.OpenText(infFullName))
			{
				s = sr.ReadToEnd();
			}

			// Matches a "[name]" header plus every following line that does not start with '[',
			// blank lines included. For example, "[Version]\r\nClass=Net\r\n[Strings]" gives the
			// section "[Version]" with the content "\r\nClass=Net".
			var regExpression = new Regex(@"(?<section>\[[^]\r\n]+\])(?<content>(?:\r?\n(?:[^[\r\n].*)?)*)");
			var m = regExpression.Match(s);
			while (m.Success)
			{
				var key = m.Groups["section"].Value.Trim(new[] { '[', ']', ' ' });
				var sectionContent = m.Groups["content"].Value;

				string keyToLower = key.ToLower();
				// Names are compared case-insensitively, and when a name repeats, only the first
				// section's content is kept.
				if (!content.ContainsKey(keyToLower))
					content.Add(keyToLower, sectionContent);

				m = m.NextMatch();
			}

			if (!content.ContainsKey(InfSections.DestinationDirs.ToLower()))
				return FindFilesOnly(infFullName);

			result.Add(infFullName);
			// append pnf added because it in most packages in remote section (DestinationDirs)
			result.Add(infFullName.Replace(".inf", ".pnf"));

			// Version is read unguarded, so an INF with DestinationDirs but no Version section
			// throws KeyNotFoundException; Strings is optional.
			var dictVersion = FindValues(content[InfSections.Version.ToLower()]);

			// we search in folder catroot for catalog file and also in the driverstore folder incase we requesting logo certification

			if (dictVersion.ContainsKey("catalogfile"))
			{
				// Both folders are searched, but only the first hit collected in res is added.
				var res = new List<string>();
				var catalogFile = dictVersion["catalogfile"];
				var catroot = Path.Combine(Environment.SystemDirectory, "catroot");
				var driverstore = Path.Combine(Environment.SystemDirectory, "driverstore");

				SearchUtil.DirSearch(res, catroot, catalogFile);
				SearchUtil.DirSearch(res, driverstore, catalogFile);

				if (res.Count > 0)
					result.Add(res[0]);
			}

			var stringsDict = content.ContainsKey(InfSections.Strings.ToLower())
				? FindValues(content[InfSections.Strings.ToLower()])
				: new Dictionary<string, string>();
			var dirDict = FindValues(content[InfSections.DestinationDirs.ToLower()]);

			// Each key is a lowercase section name, and its value is a directory spec. For
			// example, "10,%SubDir%" with Strings entry subdir=Tools resolves to the Windows
			// folder plus "Tools". Listed sections that are absent from the INF add nothing.
			foreach (var item in dirDict)
			{
				var key = item.Key;

				var path = GetPath(item.Value, stringsDict);
				if (content.ContainsKey(key))
				{
					foreach (var file in FindFileEntries(content[item.Key]))
						result.Add(Path.Combine(path, file));
				}
			}

			// Files in SourceDisksFiles go under DefaultDestDir; the Contains check is an exact,
			// case-sensitive string compare.
			if (dirDict.ContainsKey(InfSections.DefaultDestDir.ToLower()))
			{
				var defaultPath = GetPath(dirDict[InfSections.DefaultDestDir.ToLower()], stringsDict);
				if (content.ContainsKey(InfSections.SourceDisksFiles.ToLower()))
				{
					var dictSourceDiskFiles = FindValues(content[InfSections.SourceDisksFiles.ToLower()]);
					foreach (var kvp in dictSourceDiskFiles)
					{
						var value = Path.Combine(defaultPath, kvp.Key);
						if (!result.Contains(value)) // we don't want to add same file twice
							result.Add(value);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// infFullName is already a full path here, so the first Path.Combine yields it unchanged.
		/// Every .sys/.dll token in the whole text is lowercased and placed under the system
		/// directory.
		/// </summary>
		private List<string> FindFilesOnly(string infFullName)
		{
			var result = new List<string>();
			var infDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "inf"); //infFullName is only filename without path.
			result.Add(Path.Combine(infDir, infFullName));
			//inf corresponding pnf
			result.Add(infFullName.Replace(".inf", ".pnf"));

			var s = new StreamReader(infFullName);
			var stringToRead = s.ReadToEnd();
			var regExp = new Regex(@"([a-zA-Z0-9]|\.|_|-)*\.(sys|dll)");
			var driverFiles = regExp.Matches(stringToRead);

			for (var i = 0; i < driverFiles.Count; i++)
			{
				var driverFile = driverFiles[i].Value.ToLower();
				if (!result.Contains(driverFile))
				{
					result.Add(Path.Combine(Environment.SystemDirectory, driverFile));
				}
			}
			return result;
		}

		/// <summary>
		/// Maps each comma-separated part to a folder and joins the parts in order. In the default
		/// case, the text between the first and last '%' is looked up in Strings by lowercase key.
		/// An unknown variable is left as written.
		/// </summary>
		private string GetPath(string value, IDictionary<string, string> variables)
		{
			var resultPath = string.Empty;
			var paths = value.Split(',');
			for (var i = 0; i < paths.Length; i++)
			{
				string drivePath = paths[i].Trim();
				switch (drivePath)
				{
					case InfDirectories.Drivers:
						{
							// C:\Windows\System32\drivers
							drivePath = Environment.GetFolderPath(Environment.SpecialFolder.System);
							drivePath = Path.Combine(drivePath, "drivers");
							break;
						}
					case InfDirectories.ProgramFiles:
						{
							drivePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
							break;
						}
					case InfDirectories.System:
						{
							// C:\Windows\System32
							drivePath = Environment.SystemDirectory;
							break;
						}
					case InfDirectories.Windows:
						{
							// C:\Windows
							drivePath = CommonUtils.SystemFolders.GetSpecialFolder(Environment.SpecialFolder.Windows);
							break;
						}
					default:
						{
							if (drivePath.Contains("%"))
							{
								var firstDelimiter = drivePath.IndexOf('%');
								var lastDelimiter = drivePath.LastIndexOf('%');
								var variable = drivePath.Substring(firstDelimiter, lastDelimiter - firstDelimiter + 1);
								var key = variable.Trim('%').ToLower();

								if (variables.ContainsKey(key))
									drivePath = drivePath.Replace(variable, variables[key]);
							}
							break;
						}
				}
				resultPath = Path.Combine(resultPath, drivePath);
			}
			return resultPath;
		}

		/// <summary>
		/// The ';' alternative swallows a comment through the end of its line so its names are
		/// skipped. For example, "a.sys,,,2 ; b.sys" yields only "a.sys".
		/// </summary>
		private IEnumerable<string> FindFileEntries(string value)
		{
			var files = new List<string>();
			// gets all file names like %value%.value (beer.exe)
			var regExp = new Regex(@";.*|([a-zA-Z0-9]|\.|_|-)*\.([a-zA-Z0-9]+)");
			var fileMatch = regExp.Match(value);
			while (fileMatch.Success)
			{
				if (fileMatch.Value.StartsWith(";")) // filter comments
					fileMatch = fileMatch.NextMatch();
				else
				{
					files.Add(fileMatch.Value.Trim());
					fileMatch = fileMatch.NextMatch();
				}
			}
			return files;
		}

		/// <summary>
		/// Reads "key = value" lines, where the value stops at ';' or the end of the line. The key
		/// is lowercased, and spaces and quotes are trimmed from the value, so CatalogFile =
		/// "x.cat" gives catalogfile -&gt; x.cat. A repeated key makes Dictionary.Add throw.
		/// </summary>
		private Dictionary<string, string> FindValues(string sectionContent)
		{
			var vars = new Dictionary<string, string>();
			// Eliminates comments
			var pattern = @"(?<key>[^=\r\n]+)=(?<value>[^;\r\n]+)";
			var regExp = new Regex(pattern);
			var item = regExp.Match(sectionContent);
			while (item.Success)
			{
				var key = item.Groups["key"].Value.Trim();

				if (key.StartsWith(";")) // filter comments
					item = item.NextMatch();
				else
				{
					var newVal = item.Groups["value"].Value.Trim(new[] { '"', ' ' });
					vars.Add(key.ToLower().Trim(), newVal.Trim());
					item = item.NextMatch();
				}
			}
			return vars;
		}
	}
}
