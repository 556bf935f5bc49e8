namespace Cytebex.DriverHound.DriverManagement.InfNativeWrapper
{
	using System;

	using System.Text;

	/// <summary>
	/// Class to handle a text Windows INF file.
	/// </summary>
	public class InfFile : InfError, IDisposable
	{
		#region Fields

		private string _file = null;//file name of the inf
		private IntPtr _handle = Native.INVALID_HANDLE;//windows file handle
		private bool disposed;//dispose flag

		#endregion Fields

		#region Constructor(s)

		/// <summary>Create an object to read the specified text INF file.</summary>
		public InfFile(string path)
		{
			_file = path;
		}

		#endregion Constructor(s)

		#region Properties

		/// <summary>
		/// File path string.
		/// </summary>
		public string FilePath
		{
			// The placeholder only affects display and messages. Open still passes the raw path.
			get { return _file ?? "<null>"; }
		}

		/// <summary>
		/// Returns a value indicating whether the INF file is open.
		/// </summary>
		public bool IsOpen
		{
			get { return _handle != Native.INVALID_HANDLE; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Return string of file name.
		/// </summary>
		public override string ToString()
		{
			return FilePath;
		}

		/// <summary>
		/// Open a text Windows INF file.
		/// </summary>
		/// <param name="errorLineNumber">Line number in INF file where an error occurs.</param>
		public uint Open(out uint errorLineNumber)
		{
			_handle = Native.SetupOpenInfFile(_file, null, 3, out errorLineNumber);
			if (_handle == Native.INVALID_HANDLE)
			{
				// Called before the message is built, because the message embeds LastMessage.
				GetLastError();
				_lastMessage = String.Format("Error opening file '{0}',\r\n  bad line = {1},\r\n  message = \"{2}\"", FilePath, errorLineNumber, LastMessage);
			}
			else
			{
				ResetError();
				// Cleared on success so callers never see a stale line number.
				errorLineNumber = 0;
			}
			return LastError;
		}

		/// <summary>
		/// Open a text Windows INF file.
		/// </summary>
		public uint Open()
		{
			uint errorLineNumber;
			return Open(out errorLineNumber);
		}

		/// <summary>
		/// Enumerate the INF file's sections.
		/// </summary>
		public uint EnumSection(uint index, out string section)
		{
			uint requiredSize = 0;
			StringBuilder buffer = new StringBuilder(100);
			int error = Native.SetupEnumInfSections(_handle, index, buffer, buffer.Capacity, out requiredSize);
			// The first call uses a 100-character buffer. If the name is longer, grow the buffer
			// to the reported size and call once more.
			if (requiredSize > buffer.Capacity)
			{
				buffer.Capacity = (int)requiredSize;
				error = Native.SetupEnumInfSections(_handle, index, buffer, buffer.Capacity, out requiredSize);
			}
			// An index past the last section also fails here, so enumeration ends when section
			// comes back null.
			if (error == 0)
			{
				section = null;
				GetLastError();
				_lastMessage = String.Format("Error enumerating section {0} of file '{1}',\r\n  message = \"{2}\"",  index, FilePath, LastMessage);
			}
			else
			{
				ResetError();
				section = buffer.ToString();
			}
			return LastError;
		}

		/// <summary>
		/// Enumerate the INF file's sections.
		/// </summary>
		public string EnumSection(uint index)
		{
			string name;
			// Failure details are left in LastError and LastMessage.
			EnumSection(index, out name);
			return name;
		}

		/// <summary>
		/// Locate a section in the text Windows INF file.
		/// </summary>
		/// <param name="section">Section to locate in the INF.</param>
		/// <returns>An object associated with the section.</returns>
		public InfLine FindFirstLine(string section)
		{
			// A null key gives the first line of the section, whatever its key.
			return FindFirstKey(section, null);
		}

		/// <summary>
		/// Locate a key value pair in the text Windows INF file.
		/// </summary>
		/// <param name="section">Section within the INF files that contains the key.</param>
		/// <param name="key">Key in the INF file to find.</param>
		/// <returns>Object associated with the key.</returns>
		public InfLine FindFirstKey(string section, string key)
		{
			PrivateSection found = null;
			var context = new Native.INFCONTEXT();
            int error = Native.SetupFindFirstLine(_handle, section, key, ref context);
			if (error == 0)
			{
				GetLastError();
				// On failure null is returned, and LastError and LastMessage hold the cause.
				_lastMessage = String.Format("Error finding key '{0}' in section '{1}' of file '{2}',\r\n  message = \"{3}\"", key != null ? key : "<null>", section, FilePath, LastMessage);
			}
			else
			{
				ResetError();
				found = new PrivateSection(context,section, _file);
			}
			return found;
		}
		
		/// <summary>
		/// Close the text Windows INF file.
		/// </summary>
		public void Close()
		{
			if (_handle != Native.INVALID_HANDLE)
			{
				Native.SetupCloseInfFile(_handle);
				// Marking the handle invalid makes Close safe to call again, and lets Dispose
				// follow an explicit Close without closing twice.
				_handle = Native.INVALID_HANDLE;
			}
		}

		#endregion Methods

		#region IDisposable Members

		/// <summary>
		/// Close the INF file.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Close the INF file.
		/// </summary>
		/// <param name="isDisposing">True and this call from Dispose method.</param>
		private void Dispose(bool isDisposing)
		{
			if (!disposed)
			{
				Close();
				disposed = true;
			}
		}

		/// <summary>
		/// Close the INF.
		/// </summary>
		~InfFile()
		{
			// Releases the handle if Dispose was never called. Both paths do the same work.
			Dispose(false);
		}
		#endregion IDisposable Members


		#region Private Class PrivateSection

		/// <summary>
		/// Class to create the private section of a key/value pair from a INF file.
		/// </summary>
		private class PrivateSection : InfLine
		{

			public PrivateSection(Native.INFCONTEXT context, string section, string file)
			{
				_context = context;
				_section = section;
				_file = file;
			}
		}

		#endregion Private Class PrivateSection

	}
}
