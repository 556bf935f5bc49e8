// Stand-in for the framework's System.Management (WMI client): the types and members the
// project's code calls, with the framework's signatures, answering from the stand-in machine.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text.RegularExpressions;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Management
{
	/// <summary>
	/// A WMI object: a class instance or a method's parameters, with its properties by name.
	/// </summary>
	public class ManagementBaseObject : Component
	{
		internal readonly Dictionary<string, object> Properties;

		internal ManagementBaseObject(Dictionary<string, object> properties)
		{
			Properties = properties;
		}

		public object this[string propertyName]
		{
			get
			{
				object value;
				if (propertyName == null || !Properties.TryGetValue(propertyName, out value))
					throw new ManagementException("Not found");
				return value;
			}
			set
			{
				if (propertyName == null || !Properties.ContainsKey(propertyName))
					throw new ManagementException("Not found");
				Properties[propertyName] = value;
			}
		}

		public object GetPropertyValue(string propertyName)
		{
			return this[propertyName];
		}
	}

	/// <summary>
	/// A WMI class instance, or a class (ManagementClass) whose static methods can be invoked.
	/// </summary>
	public class ManagementObject : ManagementBaseObject
	{
		internal string Namespace;
		internal string ClassName;

		internal ManagementObject(string ns, string className, Dictionary<string, object> properties)
			: base(properties)
		{
			Namespace = ns;
			ClassName = className;
		}

		public ManagementBaseObject GetMethodParameters(string methodName)
		{
			return new ManagementBaseObject(Machine.MethodParameters(Namespace, ClassName, methodName));
		}

		public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
		{
			return new ManagementBaseObject(Machine.Invoke(Namespace, ClassName, methodName, inParameters.Properties));
		}
	}

	public class ManagementClass : ManagementObject
	{
		public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
			: base(path.Namespace ?? (scope != null ? scope.Namespace : null) ?? Machine.DefaultNamespace, path.ClassName,
				new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase))
		{
		}

		public ManagementObjectCollection GetInstances(EnumerationOptions options)
		{
			return new ManagementObjectCollection(Machine.Instances(Namespace, ClassName));
		}
	}

	/// <summary>
	/// Runs a WQL query "SELECT properties FROM class" in root\cimv2.
	/// </summary>
	public class ManagementObjectSearcher : Component
	{
		private static readonly Regex Wql = new Regex(@"^\s*select\s+(\*|\w+(\s*,\s*\w+)*)\s+from\s+(\w+)\s*$", RegexOptions.IgnoreCase);

		private readonly string queryString;

		public ManagementObjectSearcher(string queryString)
		{
			this.queryString = queryString;
		}

		public ManagementObjectCollection Get()
		{
			// Unlike WMI, which also runs WHERE clauses and other WQL, this stub accepts only a
			// bare SELECT ... FROM class and throws for anything else; it also ignores the
			// property list and returns every instance of the class with all its properties.
			Match match = Wql.Match(queryString ?? "");
			if (!match.Success)
				throw new ManagementException("Invalid query");
			return new ManagementObjectCollection(Machine.Instances(Machine.DefaultNamespace, match.Groups[3].Value));
		}
	}

	public class ManagementObjectCollection : ICollection, IEnumerable, IDisposable
	{
		private readonly List<ManagementObject> objects;

		internal ManagementObjectCollection(List<ManagementObject> objects)
		{
			this.objects = objects;
		}

		public int Count
		{
			get { return objects.Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)objects).CopyTo(array, index);
		}

		public ManagementObjectEnumerator GetEnumerator()
		{
			return new ManagementObjectEnumerator(objects);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// An empty body in this stub, where the framework's Dispose releases the underlying WMI
		/// enumerator.
		/// </summary>
		public void Dispose()
		{
		}

		public class ManagementObjectEnumerator : IEnumerator, IDisposable
		{
			private readonly List<ManagementObject> objects;
			private int index = -1;

			internal ManagementObjectEnumerator(List<ManagementObject> objects)
			{
				this.objects = objects;
			}

			public ManagementBaseObject Current
			{
				get { return objects[index]; }
			}

			object IEnumerator.Current
			{
				get { return Current; }
			}

			public bool MoveNext()
			{
				return ++index < objects.Count;
			}

			public void Reset()
			{
				index = -1;
			}

			public void Dispose()
			{
			}
		}
	}

	/// <summary>
	/// A WMI namespace on a computer, e.g. \\localhost\root\default.
	/// </summary>
	public class ManagementScope
	{
		internal readonly string Namespace;

		public ManagementScope(string path)
		{
			Namespace = Machine.NamespaceOf(path);
		}
	}

	/// <summary>
	/// A class path: "Class", "root\ns:Class" or "\\server\root\ns:Class".
	/// </summary>
	public class ManagementPath
	{
		internal readonly string Namespace;
		internal readonly string ClassName;

		public ManagementPath(string path)
		{
			int colon = path.LastIndexOf(':');
			ClassName = path.Substring(colon + 1);
			if (colon > 0)
				Namespace = Machine.NamespaceOf(path.Substring(0, colon));
		}
	}

	public abstract class ManagementOptions
	{
		internal ManagementOptions()
		{
		}
	}

	public class ObjectGetOptions : ManagementOptions
	{
		public ObjectGetOptions()
		{
		}
	}

	public class EnumerationOptions : ManagementOptions
	{
		public EnumerationOptions()
		{
		}
	}

	public class InvokeMethodOptions : ManagementOptions
	{
		public InvokeMethodOptions()
		{
		}
	}

	/// <summary>
	/// What WMI reports for an unknown class, property or method, or a query it cannot run.
	/// </summary>
	public class ManagementException : SystemException
	{
		public ManagementException(string message)
			: base(message)
		{
		}
	}
}
