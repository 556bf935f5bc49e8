// Stand-in for the WMI service of Windows: the classes the code queries, read from the stand-in
// machine's description ($DH_MACHINE/machine.xml), and SystemRestore's methods, which change it.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace System.Management
{
	internal static class Machine
	{
		public const string DefaultNamespace = @"root\cimv2";
		private const string RestoreNamespace = @"root\default";

		/// <summary>
		/// The CIM types of the properties that are not strings.
		/// </summary>
		private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
		{
			{ "ServicePackMajorVersion", typeof(ushort) }, { "ServicePackMinorVersion", typeof(ushort) },
			{ "SuiteMask", typeof(uint) }, { "ProductType", typeof(uint) },
			{ "Architecture", typeof(ushort) }, { "AddressWidth", typeof(ushort) },
			{ "NumberOfCores", typeof(uint) }, { "MaxClockSpeed", typeof(uint) },
			{ "NumberOfProcessors", typeof(uint) }, { "TotalPhysicalMemory", typeof(ulong) },
			{ "SequenceNumber", typeof(uint) }, { "RestorePointType", typeof(uint) }, { "EventType", typeof(uint) },
		};

		/// <summary>
		/// The in-parameters of SystemRestore's methods.
		/// </summary>
		private static readonly Dictionary<string, string[]> Methods = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
		{
			{ "CreateRestorePoint", new[] { "Description", "RestorePointType", "EventType" } },
			{ "Restore", new[] { "SequenceNumber" } },
		};

		private static string Folder
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable("DH_MACHINE");
				if (string.IsNullOrEmpty(folder) && Environment.GetEnvironmentVariable("SystemRoot") != null)
					folder = Path.GetDirectoryName(Environment.GetEnvironmentVariable("SystemRoot"));
				if (string.IsNullOrEmpty(folder))
					throw new ManagementException("The WMI service is not running (no DH_MACHINE)");
				return folder;
			}
		}

		private static string DescriptionPath
		{
			get { return Path.Combine(Folder, "machine.xml"); }
		}

		private static string InfFolder
		{
			get { return Path.Combine(Path.Combine(Folder, "Windows"), "inf"); }
		}

		private static string RestorePointFolder(uint sequenceNumber)
		{
			return Path.Combine(Path.Combine(Folder, "System Volume Information"), "RP" + sequenceNumber);
		}

		/// <summary>
		/// "\\localhost\root\default" or "root\default" gives "root\default".
		/// </summary>
		public static string NamespaceOf(string path)
		{
			path = path.Replace('/', '\\');
			if (path.StartsWith(@"\\"))
			{
				int slash = path.IndexOf('\\', 2);
				path = slash < 0 ? "" : path.Substring(slash + 1);
			}
			return path.Length == 0 ? DefaultNamespace : path;
		}

		public static List<ManagementObject> Instances(string ns, string className)
		{
			XElement machine = XDocument.Load(DescriptionPath).Root;
			var result = new List<ManagementObject>();
			if (ns.Equals(RestoreNamespace, StringComparison.OrdinalIgnoreCase))
			{
				if (!className.Equals("SystemRestore", StringComparison.OrdinalIgnoreCase))
					throw new ManagementException("Invalid class");
				foreach (XElement point in machine.Elements("restorepoint"))
				{
					var properties = Typed(point, "Description", "SequenceNumber", "RestorePointType", "EventType");
					properties["CreationTime"] = CimDate((string)point.Attribute("CreationTime"));
					result.Add(new ManagementObject(ns, "SystemRestore", properties));
				}
				return result;
			}
			if (!ns.Equals(DefaultNamespace, StringComparison.OrdinalIgnoreCase))
				throw new ManagementException("Invalid namespace");

			var devices = machine.Elements("device").Where(d => (string)d.Attribute("present") != "false").ToList();
			var ofClass = devices.Where(d => className.Equals((string)d.Attribute("class"), StringComparison.OrdinalIgnoreCase)).ToList();
			if (className.Equals("Win32_PnPEntity", StringComparison.OrdinalIgnoreCase))
			{
				foreach (XElement device in devices)
				{
					var properties = DeviceProperties(device);
					properties["HardwareID"] = device.Elements("HardwareID").Select(e => e.Value).ToArray();
					properties["CompatibleID"] = device.Elements("CompatibleID").Select(e => e.Value).ToArray();
					properties["ClassGuid"] = (string)device.Attribute("ClassGuid");
					result.Add(new ManagementObject(ns, "Win32_PnPEntity", properties));
				}
			}
			else if (className.Equals("Win32_PnPSignedDriver", StringComparison.OrdinalIgnoreCase))
			{
				foreach (XElement device in devices)
				{
					XElement driver = device.Element("driver");
					if (driver == null)
						continue;
					var properties = Typed(driver, "InfName", "DriverVersion", "DriverProviderName");
					properties["DriverDate"] = CimDate((string)driver.Attribute("DriverDate"));
					properties["DeviceID"] = (string)device.Attribute("PNPDeviceID");
					properties["DeviceName"] = (string)device.Attribute("Name");
					properties["Description"] = (string)device.Attribute("Name");
					properties["Manufacturer"] = (string)device.Attribute("Manufacturer");
					properties["DeviceClass"] = (string)device.Attribute("DeviceClass");
					properties["HardWareID"] = device.Elements("HardwareID").Select(e => e.Value).FirstOrDefault();
					// This stub marks every driver as signed, while Windows reports for each
					// driver whether it is signed.
					properties["IsSigned"] = true;
					result.Add(new ManagementObject(ns, "Win32_PnPSignedDriver", properties));
				}
			}
			else if (ofClass.Count > 0)
			{
				foreach (XElement device in ofClass)
					result.Add(new ManagementObject(ns, className, DeviceProperties(device)));
			}
			else
			{
				// Here any name starting with Win32_ gives an empty list when nothing matches,
				// even a name that is not in the schema, while Windows WMI throws Invalid class
				// for such names.
				foreach (XElement element in machine.Elements().Where(e => e.Name.LocalName.Equals(className, StringComparison.OrdinalIgnoreCase)))
					result.Add(new ManagementObject(ns, className, Typed(element, element.Attributes().Select(a => a.Name.LocalName).ToArray())));
				// A class of the CIMV2 schema that has no instance on this machine answers nothing.
				if (result.Count == 0 && !className.StartsWith("Win32_", StringComparison.OrdinalIgnoreCase))
					throw new ManagementException("Invalid class");
			}
			return result;
		}

		/// <summary>
		/// What Win32_PnPEntity and the device classes (Win32_VideoController ...) have in common.
		/// A device without a driver reports problem 28 (its drivers are not installed), one with a
		/// driver the problem the driver tools left on it (ConfigManagerErrorCode), if any.
		/// </summary>
		private static Dictionary<string, object> DeviceProperties(XElement device)
		{
			var properties = Typed(device, "Name", "PNPDeviceID", "Manufacturer");
			uint problem = device.Element("driver") == null ? 28u : ((uint?)device.Attribute("ConfigManagerErrorCode") ?? 0u);
			properties["DeviceID"] = (string)device.Attribute("PNPDeviceID");
			properties["Description"] = (string)device.Attribute("Name");
			properties["ConfigManagerErrorCode"] = problem;
			properties["Status"] = problem == 0 ? "OK" : "Error";
			return properties;
		}

		private static Dictionary<string, object> Typed(XElement element, params string[] names)
		{
			var properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			foreach (string name in names)
			{
				string text = (string)element.Attribute(name);
				Type type;
				if (text != null && Types.TryGetValue(name, out type))
					properties[name] = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
				else
					properties[name] = text;
			}
			return properties;
		}

		/// <summary>
		/// A date of the description (yyyy-mm-dd or yyyy-mm-ddThh:mm:ss) as a CIM datetime,
		/// e.g. 20190301000000.000000+000.
		/// </summary>
		private static string CimDate(string date)
		{
			if (date == null)
				return null;
			return DateTime.Parse(date, CultureInfo.InvariantCulture).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ".000000+000";
		}

		public static Dictionary<string, object> MethodParameters(string ns, string className, string methodName)
		{
			string[] names;
			if (!ns.Equals(RestoreNamespace, StringComparison.OrdinalIgnoreCase) || !className.Equals("SystemRestore", StringComparison.OrdinalIgnoreCase)
				|| !Methods.TryGetValue(methodName, out names))
				throw new ManagementException("Method not found");
			return names.ToDictionary(n => n, n => (object)null, StringComparer.OrdinalIgnoreCase);
		}

		public static Dictionary<string, object> Invoke(string ns, string className, string methodName, Dictionary<string, object> inParameters)
		{
			MethodParameters(ns, className, methodName);
			XDocument description = XDocument.Load(DescriptionPath);
			uint result = methodName.Equals("Restore", StringComparison.OrdinalIgnoreCase)
				? Restore(description.Root, Convert.ToUInt32(inParameters["SequenceNumber"]))
				: CreateRestorePoint(description.Root, Convert.ToString(inParameters["Description"]),
					Convert.ToUInt32(inParameters["RestorePointType"]), Convert.ToUInt32(inParameters["EventType"]));
			if (result == 0)
				description.Save(DescriptionPath);
			return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "ReturnValue", result } };
		}

		/// <summary>
		/// Records the drivers of the present devices under the next sequence number and saves
		/// their INF files beside it.
		/// </summary>
		private static uint CreateRestorePoint(XElement machine, string description, uint type, uint eventType)
		{
			// A restore point in this stub records only the drivers of present devices and their
			// INF files, while a Windows restore point also covers system files and the registry.
			uint sequenceNumber = machine.Elements("restorepoint").Select(p => (uint)p.Attribute("SequenceNumber")).DefaultIfEmpty(0u).Max() + 1;
			var point = new XElement("restorepoint",
				new XAttribute("SequenceNumber", sequenceNumber),
				new XAttribute("Description", description),
				new XAttribute("CreationTime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)),
				new XAttribute("RestorePointType", type),
				new XAttribute("EventType", eventType));
			string folder = RestorePointFolder(sequenceNumber);
			Directory.CreateDirectory(folder);
			foreach (XElement device in machine.Elements("device").Where(d => (string)d.Attribute("present") != "false"))
			{
				XElement driver = device.Element("driver");
				if (driver == null)
					continue;
				point.Add(new XElement("driver", new XAttribute("device", (string)device.Attribute("PNPDeviceID")), driver.Attributes()));
				string inf = Path.Combine(InfFolder, (string)driver.Attribute("InfName"));
				if (File.Exists(inf))
					File.Copy(inf, Path.Combine(folder, Path.GetFileName(inf)), true);
			}
			machine.Add(point);
			return 0;
		}

		/// <summary>
		/// Gives every device the driver it had at the restore point (none if it had none) and
		/// puts back the INF files saved with it that are gone.
		/// </summary>
		private static uint Restore(XElement machine, uint sequenceNumber)
		{
			// This stub rewrites the machine description at once, while Windows System Restore
			// carries out a restore only when the computer restarts.
			XElement point = machine.Elements("restorepoint").FirstOrDefault(p => (uint)p.Attribute("SequenceNumber") == sequenceNumber);
			if (point == null)
				return 1;
			foreach (XElement device in machine.Elements("device"))
			{
				device.Elements("driver").Remove();
				device.SetAttributeValue("present", null);
				XElement saved = point.Elements("driver").FirstOrDefault(d => (string)d.Attribute("device") == (string)device.Attribute("PNPDeviceID"));
				if (saved == null)
					continue;
				var driver = new XElement(saved);
				driver.Attribute("device").Remove();
				device.Add(driver);
			}
			string folder = RestorePointFolder(sequenceNumber);
			if (Directory.Exists(folder))
				foreach (string inf in Directory.GetFiles(folder))
				{
					string target = Path.Combine(InfFolder, Path.GetFileName(inf));
					if (!File.Exists(target))
						File.Copy(inf, target);
				}
			return 0;
		}
	}
}
